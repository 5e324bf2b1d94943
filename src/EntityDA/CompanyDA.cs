/*
 * Reads and writes rows of the company table through SqlHelper and maps each row to a
 * CompanyEntity. Every read method runs one of the SELECT constants, which all return the same 30
 * columns in the same order, and copies them by position into a new entity; database nulls are
 * skipped, so those properties keep the values a new entity starts with. The list read returns
 * every row, while each single read returns null when nothing matches and otherwise the entity
 * built from the last row the reader delivered. Writes fill a positional SqlParameter array from
 * GetInsertParms or GetUpdateParms, so array order, assignment indices and SQL text must stay
 * aligned. Two more methods run SQL text built by string concatenation: a filtered DataSet query
 * and a delete that only sets ISDELETED.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// CompanyDA 的摘要说明
    /// </summary>
    public class CompanyDA
    {
        const String PARM_COMPANY_GID = "@gid";
        const String PARM_COMPANY_NAME = "@name";
        const String PARM_COMPANY_CODE_NAME = "@code_name";
        const String PARM_USER_COMPANY_USER_ID = "@user_id";

        /// <summary>
        /// 所有公司
        /// </summary>
        /// <returns></returns>
        public IList<CompanyEntity> GetAllCompany()
        {
            // The list is created before the query runs, so a table with no rows yields an empty
            // list rather than null; callers can iterate the result without a null check.
            IList<CompanyEntity> infoList = new List<CompanyEntity>();
            // Declared outside the loop but reassigned to a new instance on every row, so each
            // list element is a separate object.
            CompanyEntity infoEntity = null;
            // SQL_SELECT_COMPANY_ALL has no placeholders, so null is passed for the parameters.
            // The using block disposes the reader when the loop ends or when an exception leaves
            // it.
            using (SqlDataReader drInfo = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_COMPANY_ALL, null))
            {
                // Anything thrown while reading or converting a column is caught and thrown again
                // to the caller; the reader is still disposed on the way out by the enclosing
                // using.
                try
                {
                    // Each Read advances one row; the rows arrive in the NAME order set by the
                    // query, and that order is kept in the returned list.
                    while (drInfo.Read())
                    {
                        // A fresh entity per row matters: reusing one instance would make every
                        // list element point to the same object holding the last row's data.
                        infoEntity = new CompanyEntity();
                        //GID
                        if (!drInfo.IsDBNull(0))
                        {
                            // The numeric indices in this mapping follow the column order of the
                            // SELECT text: 0 is GID, 1 CODENAME, and so on up to 29 BANKSHEAD.
                            // Inserting or reordering a column in the query shifts every index
                            // below it.
                            infoEntity.GID = drInfo.GetString(0);
                        }
                        //CODENAME
                        if (!drInfo.IsDBNull(1))
                        {
                            // IsDBNull is checked before each typed getter because GetString and
                            // the other typed getters throw on a database null instead of
                            // returning null.
                            infoEntity.CODENAME = drInfo.GetString(1);
                        }
                        //NAME
                        if (!drInfo.IsDBNull(2))
                        {
                            infoEntity.NAME = drInfo.GetString(2);
                        }
                        //FULLNAME
                        if (!drInfo.IsDBNull(3))
                        {
                            infoEntity.FULLNAME = drInfo.GetString(3);
                        }
                        //ENNAME
                        if (!drInfo.IsDBNull(4))
                        {
                            infoEntity.ENNAME = drInfo.GetString(4);
                        }
                        //ADDRESS
                        if (!drInfo.IsDBNull(5))
                        {
                            infoEntity.ADDRESS = drInfo.GetString(5);
                        }
                        //ENADDRESS
                        if (!drInfo.IsDBNull(6))
                        {
                            infoEntity.ENADDRESS = drInfo.GetString(6);
                        }
                        //POSTCODE
                        if (!drInfo.IsDBNull(7))
                        {
                            infoEntity.POSTCODE = drInfo.GetString(7);
                        }
                        //OFFICEPHONE
                        if (!drInfo.IsDBNull(8))
                        {
                            infoEntity.OFFICEPHONE = drInfo.GetString(8);
                        }
                        //FAX
                        if (!drInfo.IsDBNull(9))
                        {
                            infoEntity.FAX = drInfo.GetString(9);
                        }
                        //EMAIL
                        if (!drInfo.IsDBNull(10))
                        {
                            infoEntity.EMAIL = drInfo.GetString(10);
                        }
                        //WEBSITEURL
                        if (!drInfo.IsDBNull(11))
                        {
                            infoEntity.WEBSITEURL = drInfo.GetString(11);
                        }
                        //LICENSECODE
                        if (!drInfo.IsDBNull(12))
                        {
                            infoEntity.LICENSECODE = drInfo.GetString(12);
                        }
                        //TAXCODE
                        if (!drInfo.IsDBNull(13))
                        {
                            infoEntity.TAXCODE = drInfo.GetString(13);
                        }
                        //BillRises
                        if (!drInfo.IsDBNull(14))
                        {
                            infoEntity.BillRises = drInfo.GetString(14);
                        }
                        //ChequePayable
                        if (!drInfo.IsDBNull(15))
                        {
                            infoEntity.ChequePayable = drInfo.GetString(15);
                        }
                        //PRTHEADXML1
                        if (!drInfo.IsDBNull(16))
                        {
                            infoEntity.PRTHEADXML1 = drInfo.GetString(16);
                        }
                        //PRTHEADXML2
                        if (!drInfo.IsDBNull(17))
                        {
                            infoEntity.PRTHEADXML2 = drInfo.GetString(17);
                        }
                        //PRTHEADXML3
                        if (!drInfo.IsDBNull(18))
                        {
                            infoEntity.PRTHEADXML3 = drInfo.GetString(18);
                        }
                        //PRTHEADXML4
                        if (!drInfo.IsDBNull(19))
                        {
                            infoEntity.PRTHEADXML4 = drInfo.GetString(19);
                        }
                        //PRTHEADXML5
                        if (!drInfo.IsDBNull(20))
                        {
                            infoEntity.PRTHEADXML5 = drInfo.GetString(20);
                        }
                        //CREATEUSER
                        if (!drInfo.IsDBNull(21))
                        {
                            infoEntity.CREATEUSER = drInfo.GetString(21);
                        }
                        //CreateTime
                        if (!drInfo.IsDBNull(22))
                        {
                            // Column 22 is CREATETIME in the query but lands in the property
                            // spelled CreateTime; it is read as a DateTime, so the column must
                            // hold a date/time type.
                            infoEntity.CreateTime = drInfo.GetDateTime(22);
                        }
                        //MODIFIEDUSER
                        if (!drInfo.IsDBNull(23))
                        {
                            infoEntity.MODIFIEDUSER = drInfo.GetString(23);
                        }
                        //MODIFIEDTIME
                        if (!drInfo.IsDBNull(24))
                        {
                            // MODIFIEDTIME is read the same way; rows never updated through
                            // UpdateInfo may hold null here, in which case the property is simply
                            // not assigned.
                            infoEntity.MODIFIEDTIME = drInfo.GetDateTime(24);
                        }
                        //ISDELETED
                        if (!drInfo.IsDBNull(25))
                        {
                            // GetBoolean expects a bit column; a bit value of 1 becomes true and 0
                            // becomes false.
                            infoEntity.ISDELETED = drInfo.GetBoolean(25);
                        }
                        //ISDISABLE
                        if (!drInfo.IsDBNull(26))
                        {
                            infoEntity.ISDISABLE = drInfo.GetBoolean(26);
                        }
                        //PARENTID
                        if (!drInfo.IsDBNull(27))
                        {
                            infoEntity.PARENTID = drInfo.GetString(27);
                        }
                        //LOGO
                        if (!drInfo.IsDBNull(28))
                        {
                            // GetSqlBinary returns a SqlBinary wrapper and .Value unwraps it to a
                            // byte array; the null check above is what keeps .Value from being
                            // read on a null column.
                            infoEntity.LOGO = drInfo.GetSqlBinary(28).Value;
                        }
                        //BANKSHEAD
                        if (!drInfo.IsDBNull(29))
                        {
                            infoEntity.BANKSHEAD = drInfo.GetString(29);
                        }
                        // Added only after all 30 columns are copied, so every entity in the list
                        // is fully mapped from its row.
                        infoList.Add(infoEntity);
                    }

                }
                catch (Exception e)
                {
                     // Execution leaves the method here; the list built so far is not returned.
                     throw e;
                }

            }
            // Returns every company row, including rows flagged deleted or disabled, because
            // SQL_SELECT_COMPANY_ALL applies no WHERE filter.
            return infoList;
        }

        /// <summary>
        /// Looks up a company by CODENAME through SQL_SELECT_COMPANY_BY_CODENAME, which also
        /// requires ISDISABLE=0 and ISDELETED=0. A code that exists only on a disabled or deleted
        /// row therefore gives null.
        /// </summary>
        public CompanyEntity GetCompanyByCODENAME(string strCODENAME)
        {
            // Stays null when the reader yields no rows, which is how callers learn that no active
            // company has the code.
            CompanyEntity infoEntity = null;
            // The parameter name "@CODENAME" is written inline and must match the placeholder in
            // SQL_SELECT_COMPANY_BY_CODENAME. Its size is 6, while the insert and update
            // parameters for the same column allow 50, so values longer than 6 characters are cut
            // to 6 before being sent.
            SqlParameter parmCODENAME = new SqlParameter("@CODENAME", SqlDbType.VarChar, 6);
            // A null code leaves the parameter value null; nothing in this method converts it.
            parmCODENAME.Value = strCODENAME;
            IList<CompanyEntity> infoList = new List<CompanyEntity>();

            // Only the single CODENAME parameter is passed; the ISDISABLE and ISDELETED conditions
            // are fixed in the SQL text.
            using (SqlDataReader drInfo = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_COMPANY_BY_CODENAME,parmCODENAME))
            {
                try
                {
                    while (drInfo.Read())
                    {
                        // If several active rows share the code, each Read replaces the entity;
                        // with rows A then B the method returns B's data, and without an ORDER BY
                        // the order of A and B is not fixed.
                        infoEntity = new CompanyEntity();
                        //GID
                        if (!drInfo.IsDBNull(0))
                        {
                            infoEntity.GID = drInfo.GetString(0);
                        }
                        //CODENAME
                        if (!drInfo.IsDBNull(1))
                        {
                            infoEntity.CODENAME = drInfo.GetString(1);
                        }
                        //NAME
                        if (!drInfo.IsDBNull(2))
                        {
                            infoEntity.NAME = drInfo.GetString(2);
                        }
                        //FULLNAME
                        if (!drInfo.IsDBNull(3))
                        {
                            infoEntity.FULLNAME = drInfo.GetString(3);
                        }
                        //ENNAME
                        if (!drInfo.IsDBNull(4))
                        {
                            infoEntity.ENNAME = drInfo.GetString(4);
                        }
                        //ADDRESS
                        if (!drInfo.IsDBNull(5))
                        {
                            infoEntity.ADDRESS = drInfo.GetString(5);
                        }
                        //ENADDRESS
                        if (!drInfo.IsDBNull(6))
                        {
                            infoEntity.ENADDRESS = drInfo.GetString(6);
                        }
                        //POSTCODE
                        if (!drInfo.IsDBNull(7))
                        {
                            infoEntity.POSTCODE = drInfo.GetString(7);
                        }
                        //OFFICEPHONE
                        if (!drInfo.IsDBNull(8))
                        {
                            infoEntity.OFFICEPHONE = drInfo.GetString(8);
                        }
                        //FAX
                        if (!drInfo.IsDBNull(9))
                        {
                            infoEntity.FAX = drInfo.GetString(9);
                        }
                        //EMAIL
                        if (!drInfo.IsDBNull(10))
                        {
                            infoEntity.EMAIL = drInfo.GetString(10);
                        }
                        //WEBSITEURL
                        if (!drInfo.IsDBNull(11))
                        {
                            infoEntity.WEBSITEURL = drInfo.GetString(11);
                        }
                        //LICENSECODE
                        if (!drInfo.IsDBNull(12))
                        {
                            infoEntity.LICENSECODE = drInfo.GetString(12);
                        }
                        //TAXCODE
                        if (!drInfo.IsDBNull(13))
                        {
                            infoEntity.TAXCODE = drInfo.GetString(13);
                        }
                        //BillRises
                        if (!drInfo.IsDBNull(14))
                        {
                            infoEntity.BillRises = drInfo.GetString(14);
                        }
                        //ChequePayable
                        if (!drInfo.IsDBNull(15))
                        {
                            infoEntity.ChequePayable = drInfo.GetString(15);
                        }
                        //PRTHEADXML1
                        if (!drInfo.IsDBNull(16))
                        {
                            infoEntity.PRTHEADXML1 = drInfo.GetString(16);
                        }
                        //PRTHEADXML2
                        if (!drInfo.IsDBNull(17))
                        {
                            infoEntity.PRTHEADXML2 = drInfo.GetString(17);
                        }
                        //PRTHEADXML3
                        if (!drInfo.IsDBNull(18))
                        {
                            infoEntity.PRTHEADXML3 = drInfo.GetString(18);
                        }
                        //PRTHEADXML4
                        if (!drInfo.IsDBNull(19))
                        {
                            infoEntity.PRTHEADXML4 = drInfo.GetString(19);
                        }
                        //PRTHEADXML5
                        if (!drInfo.IsDBNull(20))
                        {
                            infoEntity.PRTHEADXML5 = drInfo.GetString(20);
                        }
                        //CREATEUSER
                        if (!drInfo.IsDBNull(21))
                        {
                            infoEntity.CREATEUSER = drInfo.GetString(21);
                        }
                        //CreateTime
                        if (!drInfo.IsDBNull(22))
                        {
                            infoEntity.CreateTime = drInfo.GetDateTime(22);
                        }
                        //MODIFIEDUSER
                        if (!drInfo.IsDBNull(23))
                        {
                            infoEntity.MODIFIEDUSER = drInfo.GetString(23);
                        }
                        //MODIFIEDTIME
                        if (!drInfo.IsDBNull(24))
                        {
                            infoEntity.MODIFIEDTIME = drInfo.GetDateTime(24);
                        }
                        //ISDELETED
                        if (!drInfo.IsDBNull(25))
                        {
                            // Because the query requires ISDELETED=0, any value mapped here is
                            // always false.
                            infoEntity.ISDELETED = drInfo.GetBoolean(25);
                        }
                        //ISDISABLE
                        if (!drInfo.IsDBNull(26))
                        {
                            // Likewise ISDISABLE=0 in the WHERE clause means this value is always
                            // false for rows this method returns.
                            infoEntity.ISDISABLE = drInfo.GetBoolean(26);
                        }
                        //PARENTID
                        if (!drInfo.IsDBNull(27))
                        {
                            infoEntity.PARENTID = drInfo.GetString(27);
                        }
                        //LOGO
                        if (!drInfo.IsDBNull(28))
                        {
                            infoEntity.LOGO = drInfo.GetSqlBinary(28).Value;
                        }
                        //BANKSHEAD
                        if (!drInfo.IsDBNull(29))
                        {
                            // BANKSHEAD is the last of the 30 columns; there is no list here, so
                            // the entity is simply left for the next Read or the return.
                            infoEntity.BANKSHEAD = drInfo.GetString(29);
                        }
                    }

                }
                catch (Exception e)
                {
                    throw e;
                }

            }
            // Null when no active row matched; otherwise the entity from the last row read.
            return infoEntity;
        }

        /// <summary>
        /// 根据ID查询公司
        /// </summary>
        /// <param name="strGid"></param>
        /// <returns></returns>
        public CompanyEntity GetCompanyByID(string strGid)
        {
            // Null is kept as the "not found" result when no row has this GID.
            CompanyEntity infoEntity = null;
            // The parameter is sized to 36 characters, the same width used for GID in the insert
            // and update parameter arrays.
            SqlParameter parmGid = new SqlParameter(PARM_COMPANY_GID, SqlDbType.VarChar, 36);
            // The GID is sent as a bound value, so its content is compared to the column as data
            // and is never parsed as SQL.
            parmGid.Value = strGid;
            // SQL_SELECT_COMPANY_BYGID filters only on GID; unlike the CODENAME lookup it does not
            // exclude deleted or disabled rows.
            using (SqlDataReader drInfo = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_COMPANY_BYGID, parmGid))
            {
                try
                {
                    // A GID normally identifies one row, so this loop is expected to run at most
                    // once; if several rows matched, the last one read would be returned.
                    while (drInfo.Read())
                    {
                        // The entity is only created once a row exists, which is what keeps the
                        // "not found" result null.
                        infoEntity = new CompanyEntity();
                        //GID
                        if (!drInfo.IsDBNull(0))
                        {
                            // The GID is read back from the database rather than copied from
                            // strGid, so the entity carries the value exactly as stored.
                            infoEntity.GID = drInfo.GetString(0);
                        }
                        //CODENAME
                        if (!drInfo.IsDBNull(1))
                        {
                            infoEntity.CODENAME = drInfo.GetString(1);
                        }
                        //NAME
                        if (!drInfo.IsDBNull(2))
                        {
                            infoEntity.NAME = drInfo.GetString(2);
                        }
                        //FULLNAME
                        if (!drInfo.IsDBNull(3))
                        {
                            infoEntity.FULLNAME = drInfo.GetString(3);
                        }
                        //ENNAME
                        if (!drInfo.IsDBNull(4))
                        {
                            infoEntity.ENNAME = drInfo.GetString(4);
                        }
                        //ADDRESS
                        if (!drInfo.IsDBNull(5))
                        {
                            infoEntity.ADDRESS = drInfo.GetString(5);
                        }
                        //ENADDRESS
                        if (!drInfo.IsDBNull(6))
                        {
                            infoEntity.ENADDRESS = drInfo.GetString(6);
                        }
                        //POSTCODE
                        if (!drInfo.IsDBNull(7))
                        {
                            infoEntity.POSTCODE = drInfo.GetString(7);
                        }
                        //OFFICEPHONE
                        if (!drInfo.IsDBNull(8))
                        {
                            infoEntity.OFFICEPHONE = drInfo.GetString(8);
                        }
                        //FAX
                        if (!drInfo.IsDBNull(9))
                        {
                            infoEntity.FAX = drInfo.GetString(9);
                        }
                        //EMAIL
                        if (!drInfo.IsDBNull(10))
                        {
                            infoEntity.EMAIL = drInfo.GetString(10);
                        }
                        //WEBSITEURL
                        if (!drInfo.IsDBNull(11))
                        {
                            infoEntity.WEBSITEURL = drInfo.GetString(11);
                        }
                        //LICENSECODE
                        if (!drInfo.IsDBNull(12))
                        {
                            infoEntity.LICENSECODE = drInfo.GetString(12);
                        }
                        //TAXCODE
                        if (!drInfo.IsDBNull(13))
                        {
                            infoEntity.TAXCODE = drInfo.GetString(13);
                        }
                        //BillRises
                        if (!drInfo.IsDBNull(14))
                        {
                            infoEntity.BillRises = drInfo.GetString(14);
                        }
                        //ChequePayable
                        if (!drInfo.IsDBNull(15))
                        {
                            infoEntity.ChequePayable = drInfo.GetString(15);
                        }
                        //PRTHEADXML1
                        if (!drInfo.IsDBNull(16))
                        {
                            infoEntity.PRTHEADXML1 = drInfo.GetString(16);
                        }
                        //PRTHEADXML2
                        if (!drInfo.IsDBNull(17))
                        {
                            infoEntity.PRTHEADXML2 = drInfo.GetString(17);
                        }
                        //PRTHEADXML3
                        if (!drInfo.IsDBNull(18))
                        {
                            infoEntity.PRTHEADXML3 = drInfo.GetString(18);
                        }
                        //PRTHEADXML4
                        if (!drInfo.IsDBNull(19))
                        {
                            infoEntity.PRTHEADXML4 = drInfo.GetString(19);
                        }
                        //PRTHEADXML5
                        if (!drInfo.IsDBNull(20))
                        {
                            infoEntity.PRTHEADXML5 = drInfo.GetString(20);
                        }
                        //CREATEUSER
                        if (!drInfo.IsDBNull(21))
                        {
                            infoEntity.CREATEUSER = drInfo.GetString(21);
                        }
                        //CreateTime
                        if (!drInfo.IsDBNull(22))
                        {
                            infoEntity.CreateTime = drInfo.GetDateTime(22);
                        }
                        //MODIFIEDUSER
                        if (!drInfo.IsDBNull(23))
                        {
                            infoEntity.MODIFIEDUSER = drInfo.GetString(23);
                        }
                        //MODIFIEDTIME
                        if (!drInfo.IsDBNull(24))
                        {
                            infoEntity.MODIFIEDTIME = drInfo.GetDateTime(24);
                        }
                        //ISDELETED
                        if (!drInfo.IsDBNull(25))
                        {
                            // With no ISDELETED filter in this query, this can be true: a
                            // soft-deleted company is still returned by its ID, and callers must
                            // check the flag themselves.
                            infoEntity.ISDELETED = drInfo.GetBoolean(25);
                        }
                        //ISDISABLE
                        if (!drInfo.IsDBNull(26))
                        {
                            // The same holds for ISDISABLE; a disabled company is returned
                            // unchanged.
                            infoEntity.ISDISABLE = drInfo.GetBoolean(26);
                        }
                        //PARENTID
                        if (!drInfo.IsDBNull(27))
                        {
                            infoEntity.PARENTID = drInfo.GetString(27);
                        }
                        //LOGO
                        if (!drInfo.IsDBNull(28))
                        {
                            // The logo bytes are loaded here, so each ID lookup also transfers the
                            // full image column.
                            infoEntity.LOGO = drInfo.GetSqlBinary(28).Value;
                        }
                        //BANKSHEAD
                        if (!drInfo.IsDBNull(29))
                        {
                            infoEntity.BANKSHEAD = drInfo.GetString(29);
                        }
                    }

                }
                catch (Exception e)
                {
                    throw e;
                }

            }
            // The entity for the matching GID, or null if none exists.
            return infoEntity;
        }

        /// <summary>
        /// 根据名称查询公司
        /// </summary>
        /// <param name="tempName"></param>
        /// <returns></returns>
        public CompanyEntity GetCompanyByNameNoLogoImg(string tempName)
        {
            // Null signals that no company row has exactly this NAME.
            CompanyEntity infoEntity = null;
            // The name parameter is 150 characters wide, matching the @NAME size used for inserts
            // and updates.
            SqlParameter parmCompName = new SqlParameter(PARM_COMPANY_NAME, SqlDbType.VarChar, 150);
            parmCompName.Value = tempName;
            // SQL_SELECT_COMPANY_BY_NAME compares NAME with "=", so only an exact match under the
            // column's collation is found; deleted and disabled rows are not excluded.
            using (SqlDataReader drInfo = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_COMPANY_BY_NAME, parmCompName))
            {
                try
                {
                    // Several companies can share a NAME; when that happens each row overwrites
                    // the previous entity and the last one delivered is returned.
                    while (drInfo.Read())
                    {
                        // A new instance per row means fields left unassigned for a null column
                        // never carry over from an earlier row.
                        infoEntity = new CompanyEntity();
                        //GID
                        if (!drInfo.IsDBNull(0))
                        {
                            infoEntity.GID = drInfo.GetString(0);
                        }
                        //CODENAME
                        if (!drInfo.IsDBNull(1))
                        {
                            infoEntity.CODENAME = drInfo.GetString(1);
                        }
                        //NAME
                        if (!drInfo.IsDBNull(2))
                        {
                            infoEntity.NAME = drInfo.GetString(2);
                        }
                        //FULLNAME
                        if (!drInfo.IsDBNull(3))
                        {
                            infoEntity.FULLNAME = drInfo.GetString(3);
                        }
                        //ENNAME
                        if (!drInfo.IsDBNull(4))
                        {
                            infoEntity.ENNAME = drInfo.GetString(4);
                        }
                        //ADDRESS
                        if (!drInfo.IsDBNull(5))
                        {
                            infoEntity.ADDRESS = drInfo.GetString(5);
                        }
                        //ENADDRESS
                        if (!drInfo.IsDBNull(6))
                        {
                            infoEntity.ENADDRESS = drInfo.GetString(6);
                        }
                        //POSTCODE
                        if (!drInfo.IsDBNull(7))
                        {
                            infoEntity.POSTCODE = drInfo.GetString(7);
                        }
                        //OFFICEPHONE
                        if (!drInfo.IsDBNull(8))
                        {
                            infoEntity.OFFICEPHONE = drInfo.GetString(8);
                        }
                        //FAX
                        if (!drInfo.IsDBNull(9))
                        {
                            infoEntity.FAX = drInfo.GetString(9);
                        }
                        //EMAIL
                        if (!drInfo.IsDBNull(10))
                        {
                            infoEntity.EMAIL = drInfo.GetString(10);
                        }
                        //WEBSITEURL
                        if (!drInfo.IsDBNull(11))
                        {
                            infoEntity.WEBSITEURL = drInfo.GetString(11);
                        }
                        //LICENSECODE
                        if (!drInfo.IsDBNull(12))
                        {
                            infoEntity.LICENSECODE = drInfo.GetString(12);
                        }
                        //TAXCODE
                        if (!drInfo.IsDBNull(13))
                        {
                            infoEntity.TAXCODE = drInfo.GetString(13);
                        }
                        //BillRises
                        if (!drInfo.IsDBNull(14))
                        {
                            infoEntity.BillRises = drInfo.GetString(14);
                        }
                        //ChequePayable
                        if (!drInfo.IsDBNull(15))
                        {
                            infoEntity.ChequePayable = drInfo.GetString(15);
                        }
                        //PRTHEADXML1
                        if (!drInfo.IsDBNull(16))
                        {
                            infoEntity.PRTHEADXML1 = drInfo.GetString(16);
                        }
                        //PRTHEADXML2
                        if (!drInfo.IsDBNull(17))
                        {
                            infoEntity.PRTHEADXML2 = drInfo.GetString(17);
                        }
                        //PRTHEADXML3
                        if (!drInfo.IsDBNull(18))
                        {
                            infoEntity.PRTHEADXML3 = drInfo.GetString(18);
                        }
                        //PRTHEADXML4
                        if (!drInfo.IsDBNull(19))
                        {
                            infoEntity.PRTHEADXML4 = drInfo.GetString(19);
                        }
                        //PRTHEADXML5
                        if (!drInfo.IsDBNull(20))
                        {
                            infoEntity.PRTHEADXML5 = drInfo.GetString(20);
                        }
                        //CREATEUSER
                        if (!drInfo.IsDBNull(21))
                        {
                            infoEntity.CREATEUSER = drInfo.GetString(21);
                        }
                        //CreateTime
                        if (!drInfo.IsDBNull(22))
                        {
                            infoEntity.CreateTime = drInfo.GetDateTime(22);
                        }
                        //MODIFIEDUSER
                        if (!drInfo.IsDBNull(23))
                        {
                            infoEntity.MODIFIEDUSER = drInfo.GetString(23);
                        }
                        //MODIFIEDTIME
                        if (!drInfo.IsDBNull(24))
                        {
                            infoEntity.MODIFIEDTIME = drInfo.GetDateTime(24);
                        }
                        //ISDELETED
                        if (!drInfo.IsDBNull(25))
                        {
                            infoEntity.ISDELETED = drInfo.GetBoolean(25);
                        }
                        //ISDISABLE
                        if (!drInfo.IsDBNull(26))
                        {
                            infoEntity.ISDISABLE = drInfo.GetBoolean(26);
                        }
                        //PARENTID
                        if (!drInfo.IsDBNull(27))
                        {
                            infoEntity.PARENTID = drInfo.GetString(27);
                        }
                        //LOGO
                        if (!drInfo.IsDBNull(28))
                        {
                            // The query used here selects LOGO as column 28, and this mapping
                            // reads it, so the returned entity does hold the logo bytes whenever
                            // the column is not null.
                            infoEntity.LOGO = drInfo.GetSqlBinary(28).Value;
                        }
                        //BANKSHEAD
                        if (!drInfo.IsDBNull(29))
                        {
                            infoEntity.BANKSHEAD = drInfo.GetString(29);
                        }
                    }

                }
                catch (Exception e)
                {
                    throw e;
                }

            }
            // Returns the last row that matched the name, or null when none did.
            return infoEntity;
        }

        /// <summary>
        /// 根据代号查询公司
        /// </summary>
        /// <param name="tempCodeName"></param>
        /// <returns></returns>
        public CompanyEntity GetCompanyByCodeNameNoLogoImg(string tempCodeName)
        {
            // Null is the result when no row has this code.
            CompanyEntity infoEntity = null;
            // Sized to 6 characters like the other CODENAME lookup, so a longer value is cut to
            // its first 6 characters before it reaches the query.
            SqlParameter parmCodeName = new SqlParameter(PARM_COMPANY_CODE_NAME, SqlDbType.VarChar, 6);
            parmCodeName.Value = tempCodeName;
            // SQL_SELECT_COMPANY_BY_CODE_NAME filters only on CODENAME, so unlike
            // GetCompanyByCODENAME it can return a deleted or disabled company with the same code.
            using (SqlDataReader drInfo = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_COMPANY_BY_CODE_NAME, parmCodeName))
            {
                try
                {
                    // When both an active and a deleted row share the code, which one is returned
                    // depends on the order in which the database delivers them.
                    while (drInfo.Read())
                    {
                        // Each row gets a new entity; the previous one is discarded.
                        infoEntity = new CompanyEntity();
                        //GID
                        if (!drInfo.IsDBNull(0))
                        {
                            infoEntity.GID = drInfo.GetString(0);
                        }
                        //CODENAME
                        if (!drInfo.IsDBNull(1))
                        {
                            infoEntity.CODENAME = drInfo.GetString(1);
                        }
                        //NAME
                        if (!drInfo.IsDBNull(2))
                        {
                            infoEntity.NAME = drInfo.GetString(2);
                        }
                        //FULLNAME
                        if (!drInfo.IsDBNull(3))
                        {
                            infoEntity.FULLNAME = drInfo.GetString(3);
                        }
                        //ENNAME
                        if (!drInfo.IsDBNull(4))
                        {
                            infoEntity.ENNAME = drInfo.GetString(4);
                        }
                        //ADDRESS
                        if (!drInfo.IsDBNull(5))
                        {
                            infoEntity.ADDRESS = drInfo.GetString(5);
                        }
                        //ENADDRESS
                        if (!drInfo.IsDBNull(6))
                        {
                            infoEntity.ENADDRESS = drInfo.GetString(6);
                        }
                        //POSTCODE
                        if (!drInfo.IsDBNull(7))
                        {
                            infoEntity.POSTCODE = drInfo.GetString(7);
                        }
                        //OFFICEPHONE
                        if (!drInfo.IsDBNull(8))
                        {
                            infoEntity.OFFICEPHONE = drInfo.GetString(8);
                        }
                        //FAX
                        if (!drInfo.IsDBNull(9))
                        {
                            infoEntity.FAX = drInfo.GetString(9);
                        }
                        //EMAIL
                        if (!drInfo.IsDBNull(10))
                        {
                            infoEntity.EMAIL = drInfo.GetString(10);
                        }
                        //WEBSITEURL
                        if (!drInfo.IsDBNull(11))
                        {
                            infoEntity.WEBSITEURL = drInfo.GetString(11);
                        }
                        //LICENSECODE
                        if (!drInfo.IsDBNull(12))
                        {
                            infoEntity.LICENSECODE = drInfo.GetString(12);
                        }
                        //TAXCODE
                        if (!drInfo.IsDBNull(13))
                        {
                            infoEntity.TAXCODE = drInfo.GetString(13);
                        }
                        //BillRises
                        if (!drInfo.IsDBNull(14))
                        {
                            infoEntity.BillRises = drInfo.GetString(14);
                        }
                        //ChequePayable
                        if (!drInfo.IsDBNull(15))
                        {
                            infoEntity.ChequePayable = drInfo.GetString(15);
                        }
                        //PRTHEADXML1
                        if (!drInfo.IsDBNull(16))
                        {
                            infoEntity.PRTHEADXML1 = drInfo.GetString(16);
                        }
                        //PRTHEADXML2
                        if (!drInfo.IsDBNull(17))
                        {
                            infoEntity.PRTHEADXML2 = drInfo.GetString(17);
                        }
                        //PRTHEADXML3
                        if (!drInfo.IsDBNull(18))
                        {
                            infoEntity.PRTHEADXML3 = drInfo.GetString(18);
                        }
                        //PRTHEADXML4
                        if (!drInfo.IsDBNull(19))
                        {
                            infoEntity.PRTHEADXML4 = drInfo.GetString(19);
                        }
                        //PRTHEADXML5
                        if (!drInfo.IsDBNull(20))
                        {
                            infoEntity.PRTHEADXML5 = drInfo.GetString(20);
                        }
                        //CREATEUSER
                        if (!drInfo.IsDBNull(21))
                        {
                            infoEntity.CREATEUSER = drInfo.GetString(21);
                        }
                        //CreateTime
                        if (!drInfo.IsDBNull(22))
                        {
                            infoEntity.CreateTime = drInfo.GetDateTime(22);
                        }
                        //MODIFIEDUSER
                        if (!drInfo.IsDBNull(23))
                        {
                            infoEntity.MODIFIEDUSER = drInfo.GetString(23);
                        }
                        //MODIFIEDTIME
                        if (!drInfo.IsDBNull(24))
                        {
                            infoEntity.MODIFIEDTIME = drInfo.GetDateTime(24);
                        }
                        //ISDELETED
                        if (!drInfo.IsDBNull(25))
                        {
                            infoEntity.ISDELETED = drInfo.GetBoolean(25);
                        }
                        //ISDISABLE
                        if (!drInfo.IsDBNull(26))
                        {
                            infoEntity.ISDISABLE = drInfo.GetBoolean(26);
                        }
                        //PARENTID
                        if (!drInfo.IsDBNull(27))
                        {
                            infoEntity.PARENTID = drInfo.GetString(27);
                        }
                        //LOGO
                        if (!drInfo.IsDBNull(28))
                        {
                            // LOGO is selected by this query as well, so the logo bytes are filled
                            // in here whenever the column is not null.
                            infoEntity.LOGO = drInfo.GetSqlBinary(28).Value;
                        }
                        //BANKSHEAD
                        if (!drInfo.IsDBNull(29))
                        {
                            infoEntity.BANKSHEAD = drInfo.GetString(29);
                        }
                    }

                }
                catch (Exception e)
                {
                    throw e;
                }

            }
            // The entity from the last row with this code, or null when none exists.
            return infoEntity;
        }

        /// <summary>
        /// Column order in this and every other SELECT constant defines the reader indices 0 to 29
        /// used by all read methods, so the lists must stay identical across the constants. Rows
        /// are sorted by NAME.
        /// </summary>
        private const String SQL_SELECT_COMPANY_ALL = " SELECT GID,CODENAME,NAME,FULLNAME,ENNAME,ADDRESS,ENADDRESS,POSTCODE,OFFICEPHONE,FAX,EMAIL,WEBSITEURL,LICENSECODE,TAXCODE,BillRises,ChequePayable,PRTHEADXML1,PRTHEADXML2,PRTHEADXML3,PRTHEADXML4,PRTHEADXML5,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,ISDELETED,ISDISABLE,PARENTID,LOGO,BANKSHEAD FROM company order by NAME";

        private const String SQL_SELECT_COMPANY_BYGID = " SELECT GID,CODENAME,NAME,FULLNAME,ENNAME,ADDRESS,ENADDRESS,POSTCODE,OFFICEPHONE,FAX,EMAIL,WEBSITEURL,LICENSECODE,TAXCODE,  BillRises,ChequePayable,PRTHEADXML1,PRTHEADXML2,PRTHEADXML3,PRTHEADXML4,PRTHEADXML5,CREATEUSER,CREATETIME,MODIFIEDUSER,  MODIFIEDTIME,ISDELETED,ISDISABLE,PARENTID,LOGO,BANKSHEAD FROM company WHERE GID = @gid ";
          private const String SQL_SELECT_COMPANY_BY_CODENAME = " SELECT GID,CODENAME,NAME,FULLNAME,ENNAME,ADDRESS,ENADDRESS,POSTCODE,OFFICEPHONE,FAX,EMAIL,WEBSITEURL,LICENSECODE,TAXCODE,  BillRises,ChequePayable,PRTHEADXML1,PRTHEADXML2,PRTHEADXML3,PRTHEADXML4,PRTHEADXML5,CREATEUSER,CREATETIME,MODIFIEDUSER,  MODIFIEDTIME,ISDELETED,ISDISABLE,PARENTID,LOGO,BANKSHEAD FROM company WHERE CODENAME = @CODENAME and ISDISABLE=0 and ISDELETED=0";
 
         //扩展方法根据用户ID查询数据
         private const String SQL_SELECT_COMPANY_BY_USERID = " SELECT A.GID,A.CODENAME,A.NAME,A.FULLNAME,A.ENNAME,A.ADDRESS,A.ENADDRESS,A.POSTCODE,A.OFFICEPHONE,A.FAX,A.EMAIL,A.WEBSITEURL,A.LICENSECODE,A.TAXCODE,  A.BillRises,A.ChequePayable,A.PRTHEADXML1,A.PRTHEADXML2,A.PRTHEADXML3,A.PRTHEADXML4,A.PRTHEADXML5,A.CREATEUSER,A.CREATETIME,A.MODIFIEDUSER,  A.MODIFIEDTIME,A.ISDELETED,A.ISDISABLE,A.PARENTID,A.LOGO,A.BANKSHEAD FROM company as A INNER JOIN user_company as B ON A.GID = B.COMPANYID  INNER JOIN [user] as C ON B.USERID = C.GID WHERE C.GID = @user_id ";

		 //扩展方法根据公司名称查询数据
         private const String SQL_SELECT_COMPANY_BY_NAME=" SELECT GID,CODENAME,NAME,FULLNAME,ENNAME,ADDRESS,ENADDRESS,POSTCODE,OFFICEPHONE,FAX,EMAIL,WEBSITEURL,LICENSECODE,TAXCODE,  BillRises,ChequePayable,PRTHEADXML1,PRTHEADXML2,PRTHEADXML3,PRTHEADXML4,PRTHEADXML5,CREATEUSER,CREATETIME,MODIFIEDUSER,  MODIFIEDTIME,ISDELETED,ISDISABLE,PARENTID,LOGO,BANKSHEAD FROM company WHERE NAME = @name ";

         //扩展方法根据公司代号查询数据
         private const String SQL_SELECT_COMPANY_BY_CODE_NAME = " SELECT GID,CODENAME,NAME,FULLNAME,ENNAME,ADDRESS,ENADDRESS,POSTCODE,OFFICEPHONE,FAX,EMAIL,WEBSITEURL,LICENSECODE,TAXCODE,  BillRises,ChequePayable,PRTHEADXML1,PRTHEADXML2,PRTHEADXML3,PRTHEADXML4,PRTHEADXML5,CREATEUSER,CREATETIME,MODIFIEDUSER,  MODIFIEDTIME,ISDELETED,ISDISABLE,PARENTID,LOGO,BANKSHEAD FROM company WHERE CODENAME = @code_name ";
        //扩展方法，查询一个公司
        private const String SQL_SELECT_COMPANY_TOP1 = " SELECT top 1 GID,CODENAME,NAME,FULLNAME,ENNAME,ADDRESS,ENADDRESS,POSTCODE,OFFICEPHONE,FAX,EMAIL,WEBSITEURL,LICENSECODE,TAXCODE,BillRises,ChequePayable,PRTHEADXML1,PRTHEADXML2,PRTHEADXML3,PRTHEADXML4,PRTHEADXML5,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,ISDELETED,ISDISABLE,PARENTID,LOGO,BANKSHEAD FROM company order by NAME";
       

        /// <summary>
        /// Returns one company chosen as the first by NAME ordering, with no filter on deleted or
        /// disabled rows; null only when the company table is empty.
        /// </summary>
        public CompanyEntity GetCompanyTop1()
        {
            // Null remains only if the table has no rows at all.
            CompanyEntity infoEntity = null;
            // SQL_SELECT_COMPANY_TOP1 has no placeholders, hence the null parameter argument; "top
            // 1 ... order by NAME" makes the database pick the alphabetically first NAME under the
            // column's collation.
            using (SqlDataReader drInfo = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_COMPANY_TOP1, null))
            {
                try
                {
                    // The query limits the result to one row, so this loop runs at most once.
                    while (drInfo.Read())
                    {
                        // Created only when the single row exists.
                        infoEntity = new CompanyEntity();
                        //GID
                        if (!drInfo.IsDBNull(0))
                        {
                            infoEntity.GID = drInfo.GetString(0);
                        }
                        //CODENAME
                        if (!drInfo.IsDBNull(1))
                        {
                            infoEntity.CODENAME = drInfo.GetString(1);
                        }
                        //NAME
                        if (!drInfo.IsDBNull(2))
                        {
                            infoEntity.NAME = drInfo.GetString(2);
                        }
                        //FULLNAME
                        if (!drInfo.IsDBNull(3))
                        {
                            infoEntity.FULLNAME = drInfo.GetString(3);
                        }
                        //ENNAME
                        if (!drInfo.IsDBNull(4))
                        {
                            infoEntity.ENNAME = drInfo.GetString(4);
                        }
                        //ADDRESS
                        if (!drInfo.IsDBNull(5))
                        {
                            infoEntity.ADDRESS = drInfo.GetString(5);
                        }
                        //ENADDRESS
                        if (!drInfo.IsDBNull(6))
                        {
                            infoEntity.ENADDRESS = drInfo.GetString(6);
                        }
                        //POSTCODE
                        if (!drInfo.IsDBNull(7))
                        {
                            infoEntity.POSTCODE = drInfo.GetString(7);
                        }
                        //OFFICEPHONE
                        if (!drInfo.IsDBNull(8))
                        {
                            infoEntity.OFFICEPHONE = drInfo.GetString(8);
                        }
                        //FAX
                        if (!drInfo.IsDBNull(9))
                        {
                            infoEntity.FAX = drInfo.GetString(9);
                        }
                        //EMAIL
                        if (!drInfo.IsDBNull(10))
                        {
                            infoEntity.EMAIL = drInfo.GetString(10);
                        }
                        //WEBSITEURL
                        if (!drInfo.IsDBNull(11))
                        {
                            infoEntity.WEBSITEURL = drInfo.GetString(11);
                        }
                        //LICENSECODE
                        if (!drInfo.IsDBNull(12))
                        {
                            infoEntity.LICENSECODE = drInfo.GetString(12);
                        }
                        //TAXCODE
                        if (!drInfo.IsDBNull(13))
                        {
                            infoEntity.TAXCODE = drInfo.GetString(13);
                        }
                        //BillRises
                        if (!drInfo.IsDBNull(14))
                        {
                            infoEntity.BillRises = drInfo.GetString(14);
                        }
                        //ChequePayable
                        if (!drInfo.IsDBNull(15))
                        {
                            infoEntity.ChequePayable = drInfo.GetString(15);
                        }
                        //PRTHEADXML1
                        if (!drInfo.IsDBNull(16))
                        {
                            infoEntity.PRTHEADXML1 = drInfo.GetString(16);
                        }
                        //PRTHEADXML2
                        if (!drInfo.IsDBNull(17))
                        {
                            infoEntity.PRTHEADXML2 = drInfo.GetString(17);
                        }
                        //PRTHEADXML3
                        if (!drInfo.IsDBNull(18))
                        {
                            infoEntity.PRTHEADXML3 = drInfo.GetString(18);
                        }
                        //PRTHEADXML4
                        if (!drInfo.IsDBNull(19))
                        {
                            infoEntity.PRTHEADXML4 = drInfo.GetString(19);
                        }
                        //PRTHEADXML5
                        if (!drInfo.IsDBNull(20))
                        {
                            infoEntity.PRTHEADXML5 = drInfo.GetString(20);
                        }
                        //CREATEUSER
                        if (!drInfo.IsDBNull(21))
                        {
                            infoEntity.CREATEUSER = drInfo.GetString(21);
                        }
                        //CreateTime
                        if (!drInfo.IsDBNull(22))
                        {
                            infoEntity.CreateTime = drInfo.GetDateTime(22);
                        }
                        //MODIFIEDUSER
                        if (!drInfo.IsDBNull(23))
                        {
                            infoEntity.MODIFIEDUSER = drInfo.GetString(23);
                        }
                        //MODIFIEDTIME
                        if (!drInfo.IsDBNull(24))
                        {
                            infoEntity.MODIFIEDTIME = drInfo.GetDateTime(24);
                        }
                        //ISDELETED
                        if (!drInfo.IsDBNull(25))
                        {
                            // A deleted row can be the one picked by the top-1 query, so this flag
                            // may be true.
                            infoEntity.ISDELETED = drInfo.GetBoolean(25);
                        }
                        //ISDISABLE
                        if (!drInfo.IsDBNull(26))
                        {
                            infoEntity.ISDISABLE = drInfo.GetBoolean(26);
                        }
                        //PARENTID
                        if (!drInfo.IsDBNull(27))
                        {
                            infoEntity.PARENTID = drInfo.GetString(27);
                        }
                        //LOGO
                        if (!drInfo.IsDBNull(28))
                        {
                            infoEntity.LOGO = drInfo.GetSqlBinary(28).Value;
                        }
                        //BANKSHEAD
                        if (!drInfo.IsDBNull(29))
                        {
                            infoEntity.BANKSHEAD = drInfo.GetString(29);
                        }
                    }

                }
                catch (Exception e)
                {
                    throw e;
                }

            }
            // The first company by NAME, or null on an empty table.
            return infoEntity;
        }
         //根据用户ID查询公司
        public CompanyEntity GetCompanyByUserID(string tempUserID)
        {
            // Null is returned when the user has no company link or the user ID does not exist.
            CompanyEntity infoEntity = null;
            // The user ID is bound to @user_id with a 36-character width, the same width used for
            // GID columns elsewhere in this class.
            SqlParameter parmUserID = new SqlParameter(PARM_USER_COMPANY_USER_ID, SqlDbType.VarChar, 36);
            parmUserID.Value = tempUserID;
            // SQL_SELECT_COMPANY_BY_USERID joins company to user_company on COMPANYID and then to
            // [user] on USERID, so a company is found only when a link row exists for that user.
            using (SqlDataReader drInfo = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,SQL_SELECT_COMPANY_BY_USERID,parmUserID))
            {
                try
                {
                    // A user linked to several companies produces several rows; there is no ORDER
                    // BY, so which company ends up returned is the last one the database happens
                    // to deliver.
                    while (drInfo.Read())
                    {
                        // Each linked company replaces the previous entity; with links to
                        // companies X and Y delivered in that order, Y is returned.
                        infoEntity = new CompanyEntity();
                        //GID
                        if (!drInfo.IsDBNull(0))
                        {
                            // The column indices still match because the join query lists the same
                            // 30 columns with the A. prefix, in the same order as the other SELECT
                            // constants.
                            infoEntity.GID = drInfo.GetString(0);
                        }
                        //CODENAME
                        if (!drInfo.IsDBNull(1))
                        {
                            infoEntity.CODENAME = drInfo.GetString(1);
                        }
                        //NAME
                        if (!drInfo.IsDBNull(2))
                        {
                            infoEntity.NAME = drInfo.GetString(2);
                        }
                        //FULLNAME
                        if (!drInfo.IsDBNull(3))
                        {
                            infoEntity.FULLNAME = drInfo.GetString(3);
                        }
                        //ENNAME
                        if (!drInfo.IsDBNull(4))
                        {
                            infoEntity.ENNAME = drInfo.GetString(4);
                        }
                        //ADDRESS
                        if (!drInfo.IsDBNull(5))
                        {
                            infoEntity.ADDRESS = drInfo.GetString(5);
                        }
                        //ENADDRESS
                        if (!drInfo.IsDBNull(6))
                        {
                            infoEntity.ENADDRESS = drInfo.GetString(6);
                        }
                        //POSTCODE
                        if (!drInfo.IsDBNull(7))
                        {
                            infoEntity.POSTCODE = drInfo.GetString(7);
                        }
                        //OFFICEPHONE
                        if (!drInfo.IsDBNull(8))
                        {
                            infoEntity.OFFICEPHONE = drInfo.GetString(8);
                        }
                        //FAX
                        if (!drInfo.IsDBNull(9))
                        {
                            infoEntity.FAX = drInfo.GetString(9);
                        }
                        //EMAIL
                        if (!drInfo.IsDBNull(10))
                        {
                            infoEntity.EMAIL = drInfo.GetString(10);
                        }
                        //WEBSITEURL
                        if (!drInfo.IsDBNull(11))
                        {
                            infoEntity.WEBSITEURL = drInfo.GetString(11);
                        }
                        //LICENSECODE
                        if (!drInfo.IsDBNull(12))
                        {
                            infoEntity.LICENSECODE = drInfo.GetString(12);
                        }
                        //TAXCODE
                        if (!drInfo.IsDBNull(13))
                        {
                            infoEntity.TAXCODE = drInfo.GetString(13);
                        }
                        //BillRises
                        if (!drInfo.IsDBNull(14))
                        {
                            infoEntity.BillRises = drInfo.GetString(14);
                        }
                        //ChequePayable
                        if (!drInfo.IsDBNull(15))
                        {
                            infoEntity.ChequePayable = drInfo.GetString(15);
                        }
                        //PRTHEADXML1
                        if (!drInfo.IsDBNull(16))
                        {
                            infoEntity.PRTHEADXML1 = drInfo.GetString(16);
                        }
                        //PRTHEADXML2
                        if (!drInfo.IsDBNull(17))
                        {
                            infoEntity.PRTHEADXML2 = drInfo.GetString(17);
                        }
                        //PRTHEADXML3
                        if (!drInfo.IsDBNull(18))
                        {
                            infoEntity.PRTHEADXML3 = drInfo.GetString(18);
                        }
                        //PRTHEADXML4
                        if (!drInfo.IsDBNull(19))
                        {
                            infoEntity.PRTHEADXML4 = drInfo.GetString(19);
                        }
                        //PRTHEADXML5
                        if (!drInfo.IsDBNull(20))
                        {
                            infoEntity.PRTHEADXML5 = drInfo.GetString(20);
                        }
                        //CREATEUSER
                        if (!drInfo.IsDBNull(21))
                        {
                            infoEntity.CREATEUSER = drInfo.GetString(21);
                        }
                        //CreateTime
                        if (!drInfo.IsDBNull(22))
                        {
                            infoEntity.CreateTime = drInfo.GetDateTime(22);
                        }
                        //MODIFIEDUSER
                        if (!drInfo.IsDBNull(23))
                        {
                            infoEntity.MODIFIEDUSER = drInfo.GetString(23);
                        }
                        //MODIFIEDTIME
                        if (!drInfo.IsDBNull(24))
                        {
                            infoEntity.MODIFIEDTIME = drInfo.GetDateTime(24);
                        }
                        //ISDELETED
                        if (!drInfo.IsDBNull(25))
                        {
                            infoEntity.ISDELETED = drInfo.GetBoolean(25);
                        }
                        //ISDISABLE
                        if (!drInfo.IsDBNull(26))
                        {
                            infoEntity.ISDISABLE = drInfo.GetBoolean(26);
                        }
                        //PARENTID
                        if (!drInfo.IsDBNull(27))
                        {
                            infoEntity.PARENTID = drInfo.GetString(27);
                        }
                        //LOGO
                        if (!drInfo.IsDBNull(28))
                        {
                            infoEntity.LOGO = drInfo.GetSqlBinary(28).Value;
                        }
                        //BANKSHEAD
                        if (!drInfo.IsDBNull(29))
                        {
                            infoEntity.BANKSHEAD = drInfo.GetString(29);
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            // One linked company for the user, or null when no link exists.
            return infoEntity;
        }


        /// <summary>
        /// 根据用户ID查询公司
        /// </summary>
        /// <param name="tempUserID"></param>
        /// <returns></returns>
        public CompanyEntity GetCompanyByUserIDNoLogoImg(string tempUserID)
        {
            // Null when the user has no linked company.
            CompanyEntity infoEntity = null;
            // Same parameter name, type and width as in GetCompanyByUserID, because both methods
            // run the same query.
            SqlParameter parmUserID = new SqlParameter(PARM_USER_COMPANY_USER_ID, SqlDbType.VarChar, 36);
            parmUserID.Value = tempUserID;
            // Runs SQL_SELECT_COMPANY_BY_USERID, the same text used by GetCompanyByUserID, so both
            // methods return the same columns for the same user.
            using (SqlDataReader drInfo = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_COMPANY_BY_USERID, parmUserID))
            {
                try
                {
                    // As in GetCompanyByUserID, several linked companies collapse to the last row
                    // read.
                    while (drInfo.Read())
                    {
                        // New instance per row, replacing any earlier one.
                        infoEntity = new CompanyEntity();
                        //GID
                        if (!drInfo.IsDBNull(0))
                        {
                            infoEntity.GID = drInfo.GetString(0);
                        }
                        //CODENAME
                        if (!drInfo.IsDBNull(1))
                        {
                            infoEntity.CODENAME = drInfo.GetString(1);
                        }
                        //NAME
                        if (!drInfo.IsDBNull(2))
                        {
                            infoEntity.NAME = drInfo.GetString(2);
                        }
                        //FULLNAME
                        if (!drInfo.IsDBNull(3))
                        {
                            infoEntity.FULLNAME = drInfo.GetString(3);
                        }
                        //ENNAME
                        if (!drInfo.IsDBNull(4))
                        {
                            infoEntity.ENNAME = drInfo.GetString(4);
                        }
                        //ADDRESS
                        if (!drInfo.IsDBNull(5))
                        {
                            infoEntity.ADDRESS = drInfo.GetString(5);
                        }
                        //ENADDRESS
                        if (!drInfo.IsDBNull(6))
                        {
                            infoEntity.ENADDRESS = drInfo.GetString(6);
                        }
                        //POSTCODE
                        if (!drInfo.IsDBNull(7))
                        {
                            infoEntity.POSTCODE = drInfo.GetString(7);
                        }
                        //OFFICEPHONE
                        if (!drInfo.IsDBNull(8))
                        {
                            infoEntity.OFFICEPHONE = drInfo.GetString(8);
                        }
                        //FAX
                        if (!drInfo.IsDBNull(9))
                        {
                            infoEntity.FAX = drInfo.GetString(9);
                        }
                        //EMAIL
                        if (!drInfo.IsDBNull(10))
                        {
                            infoEntity.EMAIL = drInfo.GetString(10);
                        }
                        //WEBSITEURL
                        if (!drInfo.IsDBNull(11))
                        {
                            infoEntity.WEBSITEURL = drInfo.GetString(11);
                        }
                        //LICENSECODE
                        if (!drInfo.IsDBNull(12))
                        {
                            infoEntity.LICENSECODE = drInfo.GetString(12);
                        }
                        //TAXCODE
                        if (!drInfo.IsDBNull(13))
                        {
                            infoEntity.TAXCODE = drInfo.GetString(13);
                        }
                        //BillRises
                        if (!drInfo.IsDBNull(14))
                        {
                            infoEntity.BillRises = drInfo.GetString(14);
                        }
                        //ChequePayable
                        if (!drInfo.IsDBNull(15))
                        {
                            infoEntity.ChequePayable = drInfo.GetString(15);
                        }
                        //PRTHEADXML1
                        if (!drInfo.IsDBNull(16))
                        {
                            infoEntity.PRTHEADXML1 = drInfo.GetString(16);
                        }
                        //PRTHEADXML2
                        if (!drInfo.IsDBNull(17))
                        {
                            infoEntity.PRTHEADXML2 = drInfo.GetString(17);
                        }
                        //PRTHEADXML3
                        if (!drInfo.IsDBNull(18))
                        {
                            infoEntity.PRTHEADXML3 = drInfo.GetString(18);
                        }
                        //PRTHEADXML4
                        if (!drInfo.IsDBNull(19))
                        {
                            infoEntity.PRTHEADXML4 = drInfo.GetString(19);
                        }
                        //PRTHEADXML5
                        if (!drInfo.IsDBNull(20))
                        {
                            infoEntity.PRTHEADXML5 = drInfo.GetString(20);
                        }
                        //CREATEUSER
                        if (!drInfo.IsDBNull(21))
                        {
                            infoEntity.CREATEUSER = drInfo.GetString(21);
                        }
                        //CreateTime
                        if (!drInfo.IsDBNull(22))
                        {
                            infoEntity.CreateTime = drInfo.GetDateTime(22);
                        }
                        //MODIFIEDUSER
                        if (!drInfo.IsDBNull(23))
                        {
                            infoEntity.MODIFIEDUSER = drInfo.GetString(23);
                        }
                        //MODIFIEDTIME
                        if (!drInfo.IsDBNull(24))
                        {
                            infoEntity.MODIFIEDTIME = drInfo.GetDateTime(24);
                        }
                        //ISDELETED
                        if (!drInfo.IsDBNull(25))
                        {
                            infoEntity.ISDELETED = drInfo.GetBoolean(25);
                        }
                        //ISDISABLE
                        if (!drInfo.IsDBNull(26))
                        {
                            infoEntity.ISDISABLE = drInfo.GetBoolean(26);
                        }
                        //PARENTID
                        if (!drInfo.IsDBNull(27))
                        {
                            infoEntity.PARENTID = drInfo.GetString(27);
                        }
                        //LOGO
                        if (!drInfo.IsDBNull(28))
                        {
                            // LOGO is read here exactly as in GetCompanyByUserID, so the returned
                            // entity includes the logo bytes when the column holds any.
                            infoEntity.LOGO = drInfo.GetSqlBinary(28).Value;
                        }
                        //BANKSHEAD
                        if (!drInfo.IsDBNull(29))
                        {
                            infoEntity.BANKSHEAD = drInfo.GetString(29);
                        }
                    }

                }
                catch (Exception e)
                {
                    throw e;
                }

            }
            // Returns the same result GetCompanyByUserID would give for this user.
            return infoEntity;
        }

        /// <summary>
        /// Lists 28 columns and 28 placeholders; CREATETIME and MODIFIEDTIME are absent, so their
        /// values come from the table definition, not from this code. Each @ name must have a
        /// matching entry in GetInsertParms.
        /// </summary>
        private string strSqlInsertInfo = "insert into [company](GID,CODENAME,[NAME],FULLNAME,ENNAME,ADDRESS,ENADDRESS,POSTCODE,OFFICEPHONE,FAX,EMAIL,WEBSITEURL,LICENSECODE,TAXCODE,BillRises,ChequePayable,PRTHEADXML1,PRTHEADXML2,PRTHEADXML3,PRTHEADXML4,PRTHEADXML5,CREATEUSER,MODIFIEDUSER,ISDELETED,ISDISABLE,PARENTID,LOGO,BANKSHEAD) values(@GID,@CODENAME,@NAME,@FULLNAME,@ENNAME,@ADDRESS,@ENADDRESS,@POSTCODE,@OFFICEPHONE,@FAX,@EMAIL,@WEBSITEURL,@LICENSECODE,@TAXCODE,@BillRises,@ChequePayable,@PRTHEADXML1,@PRTHEADXML2,@PRTHEADXML3,@PRTHEADXML4,@PRTHEADXML5,@CREATEUSER,@MODIFIEDUSER,@ISDELETED,@ISDISABLE,@PARENTID,@LOGO,@BANKSHEAD)";
        /// <summary>
        /// Updates every listed column of the row whose GID matches, including CREATEUSER, which is
        /// overwritten with whatever the entity holds. MODIFIEDTIME is set from the server clock
        /// with GETDATE(), and CREATETIME is left untouched.
        /// </summary>
        private string strSqlUpdateInfo = "update [company] set CODENAME=@CODENAME,NAME=@NAME,FULLNAME=@FULLNAME,ENNAME=@ENNAME,ADDRESS=@ADDRESS,ENADDRESS=@ENADDRESS,POSTCODE=@POSTCODE,OFFICEPHONE=@OFFICEPHONE,FAX=@FAX,EMAIL=@EMAIL,WEBSITEURL=@WEBSITEURL,LICENSECODE=@LICENSECODE,TAXCODE=@TAXCODE,BillRises=@BillRises,ChequePayable=@ChequePayable,PRTHEADXML1=@PRTHEADXML1,PRTHEADXML2=@PRTHEADXML2,PRTHEADXML3=@PRTHEADXML3,PRTHEADXML4=@PRTHEADXML4,PRTHEADXML5=@PRTHEADXML5,CREATEUSER=@CREATEUSER,MODIFIEDUSER=@MODIFIEDUSER,ISDELETED=@ISDELETED,ISDISABLE=@ISDISABLE,PARENTID=@PARENTID,LOGO=@LOGO,MODIFIEDTIME=GETDATE(),BANKSHEAD=@BANKSHEAD where GID=@GID";

        /// <summary>
        /// 插入数据
        /// </summary>
        public int InserInfo(CompanyEntity infoEntity)
        {
            // The initial 0 is always replaced below, so callers only ever see 1 or -1.
            int result = 0;

            // A new parameter array is built per call, so values assigned here never leak into
            // another call.
            SqlParameter[] parmsIns = this.GetInsertParms();
            // The index used for each assignment must match the position of that name in
            // GetInsertParms: 0 is @GID, 1 @CODENAME, and so on to 27 @BANKSHEAD. A mismatch would
            // bind a value to the wrong column with no error.
            parmsIns[0].Value = infoEntity.GID;
            parmsIns[1].Value = infoEntity.CODENAME;
            // Each string is sent with the width set in GetInsertParms; for example @NAME allows
            // 150 characters.
            parmsIns[2].Value = infoEntity.NAME;
            parmsIns[3].Value = infoEntity.FULLNAME;
            parmsIns[4].Value = infoEntity.ENNAME;
            parmsIns[5].Value = infoEntity.ADDRESS;
            parmsIns[6].Value = infoEntity.ENADDRESS;
            parmsIns[7].Value = infoEntity.POSTCODE;
            parmsIns[8].Value = infoEntity.OFFICEPHONE;
            parmsIns[9].Value = infoEntity.FAX;
            parmsIns[10].Value = infoEntity.EMAIL;
            parmsIns[11].Value = infoEntity.WEBSITEURL;
            parmsIns[12].Value = infoEntity.LICENSECODE;
            parmsIns[13].Value = infoEntity.TAXCODE;
            parmsIns[14].Value = infoEntity.BillRises;
            parmsIns[15].Value = infoEntity.ChequePayable;
            parmsIns[16].Value = infoEntity.PRTHEADXML1;
            parmsIns[17].Value = infoEntity.PRTHEADXML2;
            parmsIns[18].Value = infoEntity.PRTHEADXML3;
            parmsIns[19].Value = infoEntity.PRTHEADXML4;
            parmsIns[20].Value = infoEntity.PRTHEADXML5;
            parmsIns[21].Value = infoEntity.CREATEUSER;
            parmsIns[22].Value = infoEntity.MODIFIEDUSER;
            // The bool properties go into Bit parameters, so true is stored as 1 and false as 0.
            parmsIns[23].Value = infoEntity.ISDELETED;
            parmsIns[24].Value = infoEntity.ISDISABLE;
            parmsIns[25].Value = infoEntity.PARENTID;
            // LOGO goes into a Binary parameter as the entity's byte array.
            parmsIns[26].Value = infoEntity.LOGO;
            // Index 27 is the last slot; the array holds exactly 28 parameters, the same count as
            // the placeholders in strSqlInsertInfo.
            parmsIns[27].Value = infoEntity.BANKSHEAD;
            // The SQL text contains no braces, so String.Format with no arguments returns it
            // unchanged; the result is stored back into the instance field.
            this.strSqlInsertInfo = String.Format(this.strSqlInsertInfo);
            // The connection is scoped by using so it is disposed when the insert finishes or
            // throws; SqlHelper.ExecuteNonQuery receives it with the command text and parameters.
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // The returned count is the number of rows the INSERT reported as affected; a
                // single-row insert reports 1.
                int InsertInt = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSqlInsertInfo, parmsIns);
                // Any positive count maps to 1; zero maps to -1. Database errors are not turned
                // into -1; they propagate out of the call.
                if (InsertInt > 0)
                {
                    result = 1;
                }
                else
                {
                    result = -1;
                }
            }
            // 1 for a successful insert, -1 when no row was reported.
            return result;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public int UpdateInfo(CompanyEntity infoEntity)
        {
            // Replaced below by 1 or -1 in every path that returns normally.
            int result = 0;
            // Built fresh per call from GetUpdateParms, whose order matches GetInsertParms so the
            // same index-to-property mapping applies.
            SqlParameter[] parmsUp = this.GetUpdateParms();
            // Slot 0 is @GID, which the update uses only in its WHERE clause to pick the row; the
            // GID itself is never changed.
            parmsUp[0].Value = infoEntity.GID;
            parmsUp[1].Value = infoEntity.CODENAME;
            parmsUp[2].Value = infoEntity.NAME;
            parmsUp[3].Value = infoEntity.FULLNAME;
            parmsUp[4].Value = infoEntity.ENNAME;
            parmsUp[5].Value = infoEntity.ADDRESS;
            parmsUp[6].Value = infoEntity.ENADDRESS;
            parmsUp[7].Value = infoEntity.POSTCODE;
            parmsUp[8].Value = infoEntity.OFFICEPHONE;
            parmsUp[9].Value = infoEntity.FAX;
            parmsUp[10].Value = infoEntity.EMAIL;
            parmsUp[11].Value = infoEntity.WEBSITEURL;
            parmsUp[12].Value = infoEntity.LICENSECODE;
            parmsUp[13].Value = infoEntity.TAXCODE;
            parmsUp[14].Value = infoEntity.BillRises;
            parmsUp[15].Value = infoEntity.ChequePayable;
            parmsUp[16].Value = infoEntity.PRTHEADXML1;
            parmsUp[17].Value = infoEntity.PRTHEADXML2;
            parmsUp[18].Value = infoEntity.PRTHEADXML3;
            parmsUp[19].Value = infoEntity.PRTHEADXML4;
            parmsUp[20].Value = infoEntity.PRTHEADXML5;
            // CREATEUSER is part of the SET list, so an entity with a different or empty creator
            // value overwrites the stored one.
            parmsUp[21].Value = infoEntity.CREATEUSER;
            parmsUp[22].Value = infoEntity.MODIFIEDUSER;
            parmsUp[23].Value = infoEntity.ISDELETED;
            parmsUp[24].Value = infoEntity.ISDISABLE;
            parmsUp[25].Value = infoEntity.PARENTID;
            // LOGO is always written; an entity loaded without its logo would replace the stored
            // image with whatever this property holds.
            parmsUp[26].Value = infoEntity.LOGO;
            parmsUp[27].Value = infoEntity.BANKSHEAD;
            // Returns the same text because it has no format placeholders; the field keeps its
            // value.
            this.strSqlUpdateInfo = String.Format(this.strSqlUpdateInfo);
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // The affected count is 0 when no row has the given GID, since the WHERE clause
                // then matches nothing.
                int UpdateInt = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSqlUpdateInfo, parmsUp);
                // Example: updating a GID that does not exist gives a count of 0, so the method
                // returns -1.
                if (UpdateInt > 0)
                {
                    result = 1;
                }
                else
                {
                    result = -1;
                }
            }
            // 1 when a row with this GID was updated, -1 when none matched.
            return result;
        }

        /// <summary>
        /// Builds the 28 insert parameters in the exact order that InserInfo fills them by index;
        /// the names must match the placeholders in strSqlInsertInfo, and the sizes set how many
        /// characters of each value are sent.
        /// </summary>
        private SqlParameter[] GetInsertParms()
        {
            // Types and widths per column: VarChar for text, Bit for the two flags and Binary for
            // LOGO. BANKSHEAD allows only 3 characters, so a longer value is cut to its first 3.
            SqlParameter[] parms = new SqlParameter[] {
                new SqlParameter("@GID", SqlDbType.VarChar, 36), 
				new SqlParameter("@CODENAME", SqlDbType.VarChar, 50), 
				new SqlParameter("@NAME", SqlDbType.VarChar, 150), 
				new SqlParameter("@FULLNAME", SqlDbType.VarChar, 150), 
				new SqlParameter("@ENNAME", SqlDbType.VarChar, 150), 
				new SqlParameter("@ADDRESS", SqlDbType.VarChar, 100), 
				new SqlParameter("@ENADDRESS", SqlDbType.VarChar, 100), 
				new SqlParameter("@POSTCODE", SqlDbType.VarChar, 50), 
				new SqlParameter("@OFFICEPHONE", SqlDbType.VarChar, 50), 
				new SqlParameter("@FAX", SqlDbType.VarChar, 50), 
				new SqlParameter("@EMAIL", SqlDbType.VarChar, 100), 
				new SqlParameter("@WEBSITEURL", SqlDbType.VarChar, 150), 
				new SqlParameter("@LICENSECODE", SqlDbType.VarChar, 30), 
				new SqlParameter("@TAXCODE", SqlDbType.VarChar, 30), 
				new SqlParameter("@BillRises", SqlDbType.VarChar, 60), 
				new SqlParameter("@ChequePayable", SqlDbType.VarChar, 60), 
				new SqlParameter("@PRTHEADXML1", SqlDbType.VarChar, 1024), 
				new SqlParameter("@PRTHEADXML2", SqlDbType.VarChar, 1024), 
				new SqlParameter("@PRTHEADXML3", SqlDbType.VarChar, 1024), 
				new SqlParameter("@PRTHEADXML4", SqlDbType.VarChar, 1024), 
				new SqlParameter("@PRTHEADXML5", SqlDbType.VarChar, 1024), 
				new SqlParameter("@CREATEUSER", SqlDbType.VarChar, 36), 
				new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36), 
				new SqlParameter("@ISDELETED", SqlDbType.Bit), 
				new SqlParameter("@ISDISABLE", SqlDbType.Bit), 
				new SqlParameter("@PARENTID", SqlDbType.VarChar, 36), 
				new SqlParameter("@LOGO", SqlDbType.Binary), 
				new SqlParameter("@BANKSHEAD", SqlDbType.VarChar, 3)};
            // A new array every time, so each caller owns its parameters and their values.
            return parms;
        }

        /// <summary>
        /// Builds the update parameters; the order, names and sizes are identical to
        /// GetInsertParms, so UpdateInfo can use the same index layout as InserInfo.
        /// </summary>
        private SqlParameter[] GetUpdateParms()
        {
            // Every placeholder in strSqlUpdateInfo, including @GID in the WHERE clause, has an
            // entry here; MODIFIEDTIME has none because the SQL sets it with GETDATE().
            SqlParameter[] parms = new SqlParameter[] {
				new SqlParameter("@GID", SqlDbType.VarChar, 36), 
				new SqlParameter("@CODENAME", SqlDbType.VarChar, 50), 
				new SqlParameter("@NAME", SqlDbType.VarChar, 150), 
				new SqlParameter("@FULLNAME", SqlDbType.VarChar, 150), 
				new SqlParameter("@ENNAME", SqlDbType.VarChar, 150), 
				new SqlParameter("@ADDRESS", SqlDbType.VarChar, 100), 
				new SqlParameter("@ENADDRESS", SqlDbType.VarChar, 100), 
				new SqlParameter("@POSTCODE", SqlDbType.VarChar, 50), 
				new SqlParameter("@OFFICEPHONE", SqlDbType.VarChar, 50), 
				new SqlParameter("@FAX", SqlDbType.VarChar, 50), 
				new SqlParameter("@EMAIL", SqlDbType.VarChar, 100), 
				new SqlParameter("@WEBSITEURL", SqlDbType.VarChar, 150), 
				new SqlParameter("@LICENSECODE", SqlDbType.VarChar, 30), 
				new SqlParameter("@TAXCODE", SqlDbType.VarChar, 30), 
				new SqlParameter("@BillRises", SqlDbType.VarChar, 60), 
				new SqlParameter("@ChequePayable", SqlDbType.VarChar, 60), 
				new SqlParameter("@PRTHEADXML1", SqlDbType.VarChar, 1024), 
				new SqlParameter("@PRTHEADXML2", SqlDbType.VarChar, 1024), 
				new SqlParameter("@PRTHEADXML3", SqlDbType.VarChar, 1024), 
				new SqlParameter("@PRTHEADXML4", SqlDbType.VarChar, 1024), 
				new SqlParameter("@PRTHEADXML5", SqlDbType.VarChar, 1024), 
				new SqlParameter("@CREATEUSER", SqlDbType.VarChar, 36), 
				new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36), 
				new SqlParameter("@ISDELETED", SqlDbType.Bit), 
				new SqlParameter("@ISDISABLE", SqlDbType.Bit), 
				new SqlParameter("@PARENTID", SqlDbType.VarChar, 36), 
				new SqlParameter("@LOGO", SqlDbType.Binary), 
				new SqlParameter("@BANKSHEAD", SqlDbType.VarChar, 3)};
            return parms;
        }


        /// <summary>
        /// Runs "select *" on the company table with caller-supplied conditions and returns the
        /// DataSet, or null when there are no rows. Because all columns are selected by *, column
        /// order here follows the table, not the SELECT constants above.
        /// </summary>
        public System.Data.DataSet GetCompanySQL(string strSQL)
        {
            // The fixed "where 1=1" lets the caller pass text that starts with "and"; for example
            // " and ISDELETED=0" gives "select * from [company] where 1=1  and ISDELETED=0". An
            // empty string returns every row. The text is concatenated as is, so it must be valid
            // SQL.
            string strSqlChk = "select * from [company] where 1=1 " + strSQL;
            // Failures inside OpenSqlDataSet happen outside the try below and reach the caller
            // directly.
            System.Data.DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSqlChk);
            try
            {
                // Zero rows is reported as null, so callers must check for null rather than for an
                // empty table.
                if (ds.Tables[0].Rows.Count <= 0)
                {
                    ds = null;
                }
            }
            catch
            {
                // If the DataSet is null or holds no table, reading Tables[0] throws and the
                // result also becomes null, so a missing result and an empty one look the same to
                // the caller.
                ds = null;
            }
            // A DataSet with at least one row in its first table, or null.
            return ds;
        }

        /// <summary>
        /// Marks a company as deleted by setting ISDELETED=1 instead of removing the row, so the
        /// read methods without an ISDELETED filter still return it. Returns an empty string on
        /// success or an error message on failure; strUserID is not read.
        /// </summary>
        public string GetCompanyDel(string strGid, string strUserID)
        {
            // The empty string is the success result.
            string tempStr = "";

            // A null GID becomes an empty string, and each single quote is doubled so the value
            // stays inside the quoted literal: ab'c becomes ab''c.
            string safeGid = strGid == null ? "" : strGid.Replace("'", "''");
            // The GID is embedded as a quoted string literal; with an empty GID the condition
            // becomes Gid='', which matches only rows whose GID is an empty string.
            string tempSql = "update company set ISDELETED=1 where Gid='" + safeGid + "'";
            // The bool result comes from SqlHelper.ExecuteSqlCommand; false leads to the error
            // message below.
            bool b1 = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, tempSql);
            if (!b1)
            {
                // The message states that the delete on the company table failed; callers tell it
                // apart from success by a non-empty string.
                tempStr = "公司表（company）删除操作出错！";
                return tempStr;
            }

            // Empty when the update command reported success.
            return tempStr;
        }

    }
}

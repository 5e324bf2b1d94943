/*
 * Builds and runs SQL Server queries that limit a user to the records they may see or change, at
 * three scopes: the whole company, the user's department, or the user alone. Each area follows one
 * pattern: a one-argument method returns a SELECT string of in-scope keys for the caller to embed,
 * and a two-argument method runs a check on given keys and returns a matching key or an empty
 * string. Other methods return a condition fragment starting with " and ", or the flags "have" and
 * "no". Most methods first resolve the user's company, department and display name through
 * GetCORPID, GetDEPTNAME and GetSHOWNAME. The class holds no state, so calls can come in any
 * order.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using CalbeRo.DataAccess;

namespace CalbeRo.EntityDA
{
    public class RangeDA
    {
        /// <summary>
        /// Passes the statement straight to SqlHelper on the shared connection string and returns
        /// its Boolean result unchanged. No error handling is added here, so anything SqlHelper
        /// throws reaches the caller.
        /// </summary>
        public Boolean GetExecuteSqlCommand(string strSQL)
        {
            Boolean booFlag = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            return booFlag;
        }

        /// <summary>
        /// Runs the statement and returns the value of column strfield in the first row, converted
        /// with ToString, or an empty string when the first table has no rows. The parameter strSQL
        /// is reused to hold the result. The query must produce at least one result set, or the
        /// Tables[0] lookup throws.
        /// </summary>
        public string GetStrSQL(string strfield, string strSQL)
        {
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            if (ds.Tables[0].Rows.Count > 0) { strSQL = ds.Tables[0].Rows[0][strfield].ToString(); }
            else { strSQL = ""; }
            return strSQL;
        }

        /// <summary>
        /// Returns the filled DataSet, or null when the first table is empty or cannot be read, so
        /// callers test for null instead of counting rows.
        /// </summary>
        public DataSet GetAllSQL(string strSQL)
        {
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            try
            {
                // A missing first table throws inside the try and is caught, so both an empty
                // result and a missing result reach the caller as null. An exception from
                // OpenSqlDataSet itself is raised before the try block and still propagates.
                if (ds.Tables[0].Rows.Count <= 0) { ds = null; }
            }
            catch
            {
                ds = null;
            }
            return ds;
        }

        /// <summary>
        /// Runs a parameterized query and returns every result set. The using blocks dispose the
        /// connection, command and adapter when the method returns. The DataSet lives in memory and
        /// stays usable afterwards. Fill opens the closed connection itself and closes it again, so
        /// no explicit Open is needed.
        /// </summary>
        private DataSet OpenDataSet(string strSQL, SqlParameter[] parms)
        {
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            using (SqlCommand cmd = new SqlCommand(strSQL, conn))
            using (SqlDataAdapter da = new SqlDataAdapter(cmd))
            {
                // AddRange needs a non-null array. Every caller in this class builds one, even
                // when only a single value is passed.
                cmd.Parameters.AddRange(parms);
                DataSet ds = new DataSet();
                da.Fill(ds);
                return ds;
            }
        }

        /// <summary>
        /// Parameterized twin of the public GetStrSQL: it returns the first row's strfield value,
        /// or an empty string when no row comes back. The check overloads below treat this as a
        /// yes/no answer, where empty means the key is outside the user's scope and non-empty is
        /// the key itself.
        /// </summary>
        private string GetStrSQL(string strfield, string strSQL, SqlParameter[] parms)
        {
            DataSet ds = OpenDataSet(strSQL, parms);
            if (ds.Tables[0].Rows.Count > 0) { return ds.Tables[0].Rows[0][strfield].ToString(); }
            return "";
        }

        /// <summary>
        /// Returns a key only when every requested key is in the result. Each non-blank parameter
        /// value must equal some row's strfield, compared case-insensitively after trimming
        /// trailing spaces, and a single miss returns an empty string. Example: parameters "A1" and
        /// "B2" with a row for A1 only give ""; with rows for both it returns the first row's
        /// value. That value may be either key, because the queries have no ORDER BY.
        /// </summary>
        private string GetStrSQLAll(string strfield, string strSQL, SqlParameter[] parms)
        {
            DataTable dt = OpenDataSet(strSQL, parms).Tables[0];
            foreach (SqlParameter parm in parms)
            {
                // Value is the string set by GetGIDParameters, and only trailing spaces are
                // trimmed. Leading spaces stay and take part in the comparison.
                string strValue = parm.Value.ToString().TrimEnd();
                // Blank entries, such as the one between the commas of "A1,,B2", are skipped
                // instead of requiring a matching row.
                if (strValue == "") { continue; }
                bool booFound = false;
                foreach (DataRow dr in dt.Rows)
                {
                    // The inner loop stops at the first match. Duplicate keys in the list
                    // therefore cost only repeated scans, and one result row can satisfy several
                    // equal parameters.
                    if (string.Equals(dr[strfield].ToString().TrimEnd(), strValue, StringComparison.OrdinalIgnoreCase)) { booFound = true; break; }
                }
                if (!booFound) { return ""; }
            }
            // Reached only when every non-blank value was found. If there are no rows at all,
            // which can only happen when every value was blank, the method returns an empty
            // string.
            if (dt.Rows.Count > 0) { return dt.Rows[0][strfield].ToString(); }
            return "";
        }

        private static SqlParameter[] GetGIDParameter(string strGID)
        {
            return new SqlParameter[] { new SqlParameter("@GID", strGID.Trim()) };
        }

        private static SqlParameter[] GetGIDParameters(string strGID, out string strParamNames)
        {
            string[] arrGID = strGID.Trim().Split(',');
            SqlParameter[] parms = new SqlParameter[arrGID.Length];
            string[] arrNames = new string[arrGID.Length];
            for (int i = 0; i < arrGID.Length; i++)
            {
                // Names come from the loop index, so they stay unique however many keys are passed
                // and always line up with the array positions.
                arrNames[i] = "@GID" + i;
                parms[i] = new SqlParameter(arrNames[i], arrGID[i]);
            }
            strParamNames = string.Join(",", arrNames);
            return parms;
        }


        /// <summary>
        /// 根据登入账户，得到对应登入公司的GID
        /// </summary>
        public string GetCORPID(string strUserID)
        {
            // Reads the user's company link from user_company and keeps only companies with
            // ISDELETED=0 and ISDISABLE=0. There is no ORDER BY, so a user linked to several
            // active companies gets whichever row the server returns first.
            string strSQL = "select COMPANYID from user_company where USERID='" + strUserID + "' and COMPANYID in (select GID from [company] where ISDELETED=0 and ISDISABLE=0)";
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            // With no active company the method returns an empty string. Callers insert that value
            // into their own filters unchanged, without checking for it.
            if (ds.Tables[0].Rows.Count > 0) {
                strSQL = ds.Tables[0].Rows[0]["COMPANYID"].ToString();
            }
            else { strSQL = "";}
            return strSQL;
        }

        /// <summary>
        /// 根据公司GID，得到公司名称
        /// </summary>
        public string GetCORPNAME(string strCompanyID)
        {
            // Looks up the company by GID, and top 1 keeps the result to one name. An unknown GID
            // yields an empty string. The warehouse filters use it because user_baseinfo is
            // matched on COMPANYNAME rather than on a company GID.
            string strSQL = "select top 1 [NAME] from company where GID='" + strCompanyID + "'";
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            if (ds.Tables[0].Rows.Count > 0)
            {
                strSQL = ds.Tables[0].Rows[0]["NAME"].ToString();
            }
            else { strSQL = ""; }
            return strSQL;
        }

        /// <summary>
        /// 根据登入账户，得到对应登入公司的部门ID
        /// </summary>
        public string GetDEPTGID(string strUserID)
        {
            // Resolves the company first, then finds the sys_dept row linked to that company whose
            // DEPTNAME equals the user's first user_baseinfo department. That costs two queries,
            // and the result is empty when either step finds nothing.
            string strTemp = GetCORPID(strUserID);
            string strSQL = "select GID from sys_dept where LINKID='" + strTemp + "' and DEPTNAME=(select top 1 DEPTNAME from user_baseinfo where USERID='" + strUserID + "')";
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            if (ds.Tables[0].Rows.Count > 0)
            {
                strSQL = ds.Tables[0].Rows[0]["GID"].ToString();
            }
            else { strSQL = ""; }
            return strSQL;
        }

        /// <summary>
        /// 根据登入账户，得到对应登入公司的部门名称
        /// </summary>
        public string GetDEPTNAME(string strUserID)
        {
            // Also resolves the company first, so each call costs two queries. The nested select
            // turns the company GID into its NAME because user_baseinfo is matched on COMPANYNAME.
            // top 1 picks a single department when the user has several rows for that company.
            string strTemp = GetCORPID(strUserID);
            string strSQL = "select top 1 DEPTNAME from user_baseinfo where USERID='" + strUserID + "' and COMPANYNAME=(select NAME from company where GID='" + strTemp + "')";
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            if (ds.Tables[0].Rows.Count > 0)
            {
                strSQL = ds.Tables[0].Rows[0]["DEPTNAME"].ToString();
            }
            else { strSQL = ""; }
            return strSQL;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- 根据登入账户，得到对应登入账户的姓名 
        //-- ---------------------------------------------------------------------------------------------------

        public string GetSHOWNAME(string strUserID)
        {
            // strUserID is compared with the user's GID, so every caller passes a user GID. A user
            // with ISDELETED set gets an empty string, and that value is inserted into the Person
            // and DEPT filters unchanged.
            string strSQL = "select SHOWNAME from [user] where GID='" + strUserID + "' and ISDELETED=0";
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            if (ds.Tables[0].Rows.Count > 0)
            {
                strSQL = ds.Tables[0].Rows[0]["SHOWNAME"].ToString();
            }
            else { strSQL = ""; }
            return strSQL;
        }




        //-- ---------------------------------------------------------------------------------------------------
        //-- 得到权限范围 
        //-- ---------------------------------------------------------------------------------------------------

        public string GetVISIBLERANGE(string strUserID, string strRange)
        {
            // Reads the VISIBLERANGE column from VW_User_Authority for this user and the named
            // entry, skipping rows with ISDELETE set. Only the first row is used, and no match
            // gives an empty string. The text is returned as stored; this class never interprets
            // it.
            string strSQL = "select VISIBLERANGE from VW_User_Authority where USERID='" + strUserID + "' and [NAME]='" + strRange + "' and ISDELETE=0";
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            if (ds.Tables[0].Rows.Count > 0)
            {
                strSQL = ds.Tables[0].Rows[0]["VISIBLERANGE"].ToString();
            }
            else { strSQL = ""; }
            return strSQL;
        }

        public string GetOPERATERANGE(string strUserID, string strRange)
        {
            // Same lookup as GetVISIBLERANGE on the same view row, but it reads OPERATERANGE. The
            // two ranges can differ for one user and entry.
            string strSQL = "select OPERATERANGE from VW_User_Authority where USERID='" + strUserID + "' and [NAME]='" + strRange + "' and ISDELETE=0";
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            if (ds.Tables[0].Rows.Count > 0)
            {
                strSQL = ds.Tables[0].Rows[0]["OPERATERANGE"].ToString();
            }
            else { strSQL = ""; }
            return strSQL;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- 客户信息
        //-- ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// 全部公司
        /// </summary>
        public string GetUnitCompany(string strUserID)
        {
            string strSQL = "";
            // Only this lookup touches the database. The method returns the SQL text without
            // running it.
            string strTemp = GetCORPID(strUserID.Trim());
            // A client is in scope when the company owns it through CORPID, or when
            // info_client_share has an ISSHARE=1 row giving it to this company. The outer
            // parentheses keep both branches together, so the caller can append more conditions
            // with AND.
            strSQL = "select GID FROM info_client where (CORPID='" + strTemp + "' or gid in(select clientid from info_client_share where ISSHARE=1 and companyid='" + strTemp + "'))";
            return strSQL;
        }

        /// <summary>
        /// 根据UserID校验客户是否属于本公司
        /// </summary>
        public string GetUnitCompany(string strUserID, string strGID)
        {
            string strSQL = ""; 
            string strTemp = GetCORPID(strUserID.Trim());
            // An empty key skips the query and returns an empty string, the same result as an
            // out-of-scope key. This guard recurs in every check overload below.
            if (strGID != "")
            {
                // The check only tests CORPID ownership, so a client that is visible only through
                // the share branch of the list query returns an empty string here.
                strSQL = GetStrSQL("GID", "select GID FROM info_client where GID=@GID and CORPID='" + strTemp + "'", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        /// <summary>
        /// 个人
        /// </summary>
        public string GetUnitPerson(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            // Two lookups run before the text is built: the company and the user's display name.
            string strTemp1 = GetSHOWNAME(strUserID.Trim());

            // Personal scope keeps company clients whose SALE, OP, DOC or OPNAME contains the
            // user's display name, plus clients whose MODIFIEDUSER is a user whose SHOWNAME
            // contains it. The % wildcards make each test a contains-match, so a field holding
            // "Li, Wang" matches the name "Wang".
            strSQL = "select GID FROM info_client where CORPID='" + strTemp + "' and (SALE like '%" + strTemp1 + "%' or OP like '%" + strTemp1 + "%' or DOC like '%" + strTemp1 + "%' or [OPNAME] like '%" + strTemp1 + "%' or MODIFIEDUSER in(select gid from [user] where SHOWNAME like '%" + strTemp1 + "%'))";
            return strSQL;
        }

        /// <summary>
        /// 根据UserID校验客户是否属于本人
        /// </summary>
        public string GetUnitPerson(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());

            if (strGID != "")
            {
                // Same personal condition, narrowed to one client by @GID. The GID comes back only
                // when the company condition and at least one name branch both hold.
                strSQL = GetStrSQL("GID", "select GID FROM info_client where GID=@GID and CORPID='" + strTemp + "' and (SALE like '%" + strTemp1 + "%' or OP like '%" + strTemp1 + "%' or DOC like '%" + strTemp1 + "%' or [OPNAME] like '%" + strTemp1 + "%' or MODIFIEDUSER in(select gid from [user] where SHOWNAME like '%" + strTemp1 + "%'))", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //--	客户下单
        //-- ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// 全部公司
        /// </summary>
        public string GetCrmSeaeOrderCompany(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            // Orders link to a company only indirectly. INPUTBY holds a display name, so the
            // nested selects collect the SHOWNAME of every user linked to the company through
            // user_company, and the list is keyed by ORDNO.
            strSQL = "select ORDNO FROM crm_seaeorder where INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "'))";
            return strSQL;
        }

        /// <summary>
        /// 根据UserID校验客户下单是否在权限范围内
        /// </summary>
        public string GetCrmSeaeOrderCompany(string strUserID, string strGID)
        {
            string strSQL = "";               
            string strTemp = GetCORPID(strUserID.Trim());
            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // Takes several comma-separated order numbers. GetStrSQLAll returns an order
                // number only when every listed order passes, so one order outside the scope makes
                // the whole batch return an empty string.
                strSQL = GetStrSQLAll("ORDNO", "select ORDNO FROM crm_seaeorder where ORDNO in (" + strParamNames + ") and INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "'))", parms);
            }
            return strSQL;
        }

        /// <summary>
        /// 部门
        /// </summary>
        public string GetCrmSeaeOrderDEPT(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            // Four queries run here before any text is built: GetCORPID, GetDEPTNAME (which calls
            // GetCORPID again) and GetSHOWNAME.
            string strTemp2 = GetSHOWNAME(strUserID.Trim());

            // Department scope means the company condition AND either an entry made by a
            // department member or the user's display name in SALE, OP, DOC or CUSTSERVICE. The
            // parentheses keep that OR inside the company condition; without them, the role branch
            // would match orders from any company.
            strSQL = "select ORDNO FROM crm_seaeorder where INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_baseinfo where DEPTNAME='" + strTemp1 + "')) or (SALE like '%" + strTemp2 + "%' or OP like '%" + strTemp2 + "%' or DOC like '%" + strTemp2 + "%' or CUSTSERVICE like '%" + strTemp2 + "%'))";
            return strSQL;
        }

        /// <summary>
        /// 根据UserID校验客户下单是否在权限范围内
        /// </summary>
        public string GetCrmSeaeOrderDEPT(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());

            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // Same department rule, with ORDNO limited to the supplied list. Every listed
                // order must pass for the result to be non-empty.
                strSQL = GetStrSQLAll("ORDNO", "select ORDNO FROM crm_seaeorder where ORDNO in (" + strParamNames + ") and INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_baseinfo where DEPTNAME='" + strTemp1 + "')) or (SALE like '%" + strTemp2 + "%' or OP like '%" + strTemp2 + "%' or DOC like '%" + strTemp2 + "%' or CUSTSERVICE like '%" + strTemp2 + "%'))", parms);
            }
            return strSQL;
        }

        /// <summary>
        /// 个人
        /// </summary>
        public string GetCrmSeaeOrderPerson(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());

            // Personal scope keeps the company condition and requires the user's display name in
            // SALE, OP, DOC or CUSTSERVICE. Who entered the order matters only in that they must
            // be a company member.
            strSQL = "select ORDNO FROM crm_seaeorder where INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (SALE like '%" + strTemp1 + "%' or OP like '%" + strTemp1 + "%' or DOC like '%" + strTemp1 + "%' or CUSTSERVICE like '%" + strTemp1 + "%')";           
            return strSQL;
        }

        /// <summary>
        /// 根据UserID校验客户下单是否在权限范围内
        /// </summary>
        public string GetCrmSeaeOrderPerson(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());

            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // Same personal rule applied to the listed order numbers, with the all-must-pass
                // behaviour of GetStrSQLAll.
                strSQL = GetStrSQLAll("ORDNO", "select ORDNO FROM crm_seaeorder where ORDNO in (" + strParamNames + ") and INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (SALE like '%" + strTemp2 + "%' or OP like '%" + strTemp2 + "%' or DOC like '%" + strTemp2 + "%' or CUSTSERVICE like '%" + strTemp2 + "%')", parms);
            }
            return strSQL;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //--	订单管理
        //-- ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// 全部公司
        /// </summary>
        public string GetOrderManagementCompany(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            // Same company rule as the customer-order filters, applied to op_seae and keyed by
            // BSNO.
            strSQL = "select BSNO FROM op_seae where INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "'))";
            return strSQL;
        }

        /// <summary>
        /// 根据UserID校验订单是否在权限范围内
        /// </summary>
        public string GetOrderManagementCompany(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            if (strGID != "")
            {
                // Single-key check: BSNO is compared with @GID, so only one business number can be
                // tested per call, unlike the order checks that take a list.
                strSQL = GetStrSQL("BSNO", "select BSNO FROM op_seae where BSNO=@GID and INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "'))", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        /// <summary>
        /// 部门
        /// </summary>
        public string GetOrderManagementDEPT(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());

            // Department rule identical to GetCrmSeaeOrderDEPT, including its four lookup queries,
            // but over op_seae.
            strSQL = "select BSNO FROM op_seae where INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_baseinfo where DEPTNAME='" + strTemp1 + "')) or (SALE like '%" + strTemp2 + "%' or OP like '%" + strTemp2 + "%' or DOC like '%" + strTemp2 + "%' or CUSTSERVICE like '%" + strTemp2 + "%')) ";
            return strSQL;
        }

        /// <summary>
        /// 根据UserID校验订单是否在权限范围内
        /// </summary>
        public string GetOrderManagementDEPT(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());

            if (strGID != "")
            {
                // One BSNO checked against the department rule. A match returns that BSNO and
                // anything else returns an empty string.
                strSQL = GetStrSQL("BSNO", "select BSNO FROM op_seae where BSNO=@GID and INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_baseinfo where DEPTNAME='" + strTemp1 + "')) or (SALE like '%" + strTemp2 + "%' or OP like '%" + strTemp2 + "%' or DOC like '%" + strTemp2 + "%' or CUSTSERVICE like '%" + strTemp2 + "%')) ", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        /// <summary>
        /// 个人
        /// </summary>
        public string GetOrderManagementPerson(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());

            // Personal rule over op_seae: a company member entered the record and the user's
            // display name appears in one of the four role columns.
            strSQL = "select BSNO FROM op_seae where INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (SALE like '%" + strTemp1 + "%' or OP like '%" + strTemp1 + "%' or DOC like '%" + strTemp1 + "%' or CUSTSERVICE like '%" + strTemp1 + "%')";
            return strSQL;
        }

        /// <summary>
        /// 根据UserID校验订单是否在权限范围内
        /// </summary>
        public string GetOrderManagementPerson(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());

            if (strGID != "")
            {
                // Single-key form of the personal rule.
                strSQL = GetStrSQL("BSNO", "select BSNO FROM op_seae where BSNO=@GID and INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (SALE like '%" + strTemp2 + "%' or OP like '%" + strTemp2 + "%' or DOC like '%" + strTemp2 + "%' or CUSTSERVICE like '%" + strTemp2 + "%')", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- 利润报表权限
        //-- ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// 全部条件
        /// </summary>
        public string ProfitReportViewPartCompany(string companyid)
        {
            string strPartCompanyStr = "";
            // Returns a fragment that begins with " and " so the caller can append it to a WHERE
            // clause it already holds. The company GID is used as given, not looked up from a
            // user.
            strPartCompanyStr = " and corpid='" + companyid.ToString().Trim() + "' ";
            return strPartCompanyStr;
        }

        /// <summary>
        /// 部门条件
        /// </summary>
        public string ProfitReportViewDept(string companyid, string userid)
        {
            string strPartCompanyStr = "";
            string strShowName = GetSHOWNAME(userid.Trim());
            string strDeptName = GetDEPTNAME(userid.Trim());                  
            // Limits bsno to business numbers in VW_Settlement that pass the same rule used for
            // orders: company membership AND (department entry OR the display name in a role
            // column). Both name lookups run on the trimmed user GID.
            strPartCompanyStr = " and bsno in (select bsno from VW_Settlement where inputby in(select showname from [user] where gid in (select userid from [user_company] where companyid='" + companyid.Trim() + "'))and (inputby in (select showname from [user] where gid in (select userid from [user_baseinfo] where deptname='" + strDeptName.Trim() + "')) or (sale like '%" + strShowName.Trim() + "%' or op like '%" + strShowName.Trim() + "%' or doc like '%" + strShowName.Trim() + "%' or custservice like '%" + strShowName.Trim() + "%')))";
            return strPartCompanyStr;
        }

        /// <summary>
        /// 个人
        /// </summary>
        public string ProfitReportViewPerson(string companyid, string userid)
        {
            string strPartCompanyStr = "";
            string strShowName = GetSHOWNAME(userid.Trim());
            // Personal form: company membership AND the display name in sale, op, doc or
            // custservice.
            strPartCompanyStr = " and bsno in (select bsno from VW_Settlement where inputby in (select showname from [user] where gid in (select userid from [user_company] where companyid='" + companyid.Trim() + "'))and (sale like '%" + strShowName.Trim() + "%' or op like '%" + strShowName.Trim() + "%' or doc like '%" + strShowName.Trim() + "%' or custservice like '%" + strShowName.Trim() + "%'))";
            return strPartCompanyStr;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- 订单出口查看与解锁
        //-- ---------------------------------------------------------------------------------------------------
        
        /// <summary>
        /// 全部公司
        /// </summary>
        public string OpenSeaeInfoLockPartCompany(string strUserID, string strGIDS)
        {
            // These flag methods return "have" only when every listed business number is in scope,
            // and "no" as soon as one is not.
            string strTemp = GetCORPID(strUserID.Trim());
            string strSql = "";
            string strFlag = "have";
            // The list is split without trimming, and each item gets its own query. An empty
            // strGIDS still yields one empty item, which is queried like any other value rather
            // than skipped.
            string[] arrGIDS = strGIDS.Split(new char[] { ',' });
            for (int i = 0; i < arrGIDS.Length; i++)
            {
                // The derived table a holds the company's business numbers, and the outer WHERE
                // tests the single @BSNO value against it.
                strSql = "select a.bsno from(select bsno from [op_seae] where corpid='" + strTemp.Trim() + "')a where bsno=@BSNO";
                // Each pass opens and disposes its own connection through OpenDataSet, so a list
                // of N keys costs up to N round trips. The loop breaks on the first miss.
                DataTable dt = OpenDataSet(strSql, new SqlParameter[] { new SqlParameter("@BSNO", arrGIDS[i]) }).Tables[0];
                if (dt.Rows.Count == 0) {strFlag = "no"; break;}
            }
            return strFlag;
        }

        /// <summary>
        /// 部门权限
        /// </summary>
        public string OpenSeaeInfoLockDepartment(string strUserID, string strGIDS)
        {
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strSql = "";
            string strFlag = "have";
            string[] arrGIDS = strGIDS.Split(new char[] { ',' });
            for (int i = 0; i < arrGIDS.Length; i++)
            {
                // Department scope here counts only records entered by department members within
                // the company. Unlike the order filters, there is no branch for the user's role
                // columns.
                strSql = "select a.bsno from (select bsno from [op_seae] where inputby in(select showname from [user] where gid in(select userid from [user_baseinfo] where deptname='" + strTemp1 + "')) and corpid='" + strTemp + "')a where bsno=@BSNO";
                DataTable dt = OpenDataSet(strSql, new SqlParameter[] { new SqlParameter("@BSNO", arrGIDS[i]) }).Tables[0];
                if (dt.Rows.Count == 0) { strFlag = "no"; break; }
            }
            return strFlag;
        }

        /// <summary>
        /// 个人权限
        /// </summary>
        public string OpenSeaeInfoLockPerson(string strUserID, string strGIDS)
        {
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());
            string strSql = "";
            string strFlag = "have";
            string[] arrGIDS = strGIDS.Split(new char[] { ',' });
            for (int i = 0; i < arrGIDS.Length; i++)
            {
                // Personal scope needs INPUTBY to equal the display name exactly, not just contain
                // it, and the record must also carry the user's CORPID.
                strSql = "select a.bsno from(select bsno from [op_seae] where inputby='" + strTemp1.Trim() + "' and corpid='" + strTemp.Trim() + "')a where bsno=@BSNO";
                DataTable dt = OpenDataSet(strSql, new SqlParameter[] { new SqlParameter("@BSNO", arrGIDS[i]) }).Tables[0];
                if (dt.Rows.Count == 0) { strFlag = "no"; break; }
            }
            return strFlag;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- 订单业务查看权限
        //-- ---------------------------------------------------------------------------------------------------
        
        /// <summary>
        /// 全部公司
        /// </summary>
        public string OpenZenmerioInfoUnLockPartCompany(string strUserID, string strGIDS)
        {
            string strTemp = GetCORPID(strUserID.Trim());
            string strSql = "";
            string strFlag = "have";
            string[] arrGIDS = strGIDS.Split(new char[] { ',' });
            for (int i = 0; i < arrGIDS.Length; i++)
            {
                // Same per-key loop and company rule as OpenSeaeInfoLockPartCompany, over
                // op_zenmerio.
                strSql = "select a.bsno from(select bsno from [op_zenmerio] where corpid='" + strTemp.Trim() + "')a where bsno=@BSNO";
                DataTable dt = OpenDataSet(strSql, new SqlParameter[] { new SqlParameter("@BSNO", arrGIDS[i]) }).Tables[0];
                if (dt.Rows.Count == 0) { strFlag = "no"; break; }
            }
            return strFlag;
        }

        /// <summary>
        /// 部门权限
        /// </summary>
        public string OpenZenmerioInfoUnLockDepartment(string strUserID, string strGIDS)
        {
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strSql = "";
            string strFlag = "have";
            string[] arrGIDS = strGIDS.Split(new char[] { ',' });
            for (int i = 0; i < arrGIDS.Length; i++)
            {
                // Department members' entries within the company, checked one key at a time over
                // op_zenmerio.
                strSql = "select a.bsno from (select bsno from [op_zenmerio] where inputby in(select showname from [user] where gid in(select userid from [user_baseinfo] where deptname='" + strTemp1 + "')) and corpid='" + strTemp + "')a where bsno=@BSNO";
                DataTable dt = OpenDataSet(strSql, new SqlParameter[] { new SqlParameter("@BSNO", arrGIDS[i]) }).Tables[0];
                if (dt.Rows.Count == 0) { strFlag = "no"; break; }
            }
            return strFlag;
        }

        /// <summary>
        /// 个人权限
        /// </summary>
        public string OpenZenmerioInfoUnLockPerson(string strUserID, string strGIDS)
        {
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());
            string strSql = "";
            string strFlag = "have";
            string[] arrGIDS = strGIDS.Split(new char[] { ',' });
            for (int i = 0; i < arrGIDS.Length; i++)
            {
                // Exact INPUTBY match on the display name plus the company, as in
                // OpenSeaeInfoLockPerson.
                strSql = "select a.bsno from(select bsno from [op_zenmerio] where inputby='" + strTemp1.Trim() + "' and corpid='" + strTemp.Trim() + "')a where bsno=@BSNO";
                DataTable dt = OpenDataSet(strSql, new SqlParameter[] { new SqlParameter("@BSNO", arrGIDS[i]) }).Tables[0];
                if (dt.Rows.Count == 0) { strFlag = "no"; break; }
            }
            return strFlag;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- 订单业务修改权限
        //-- ---------------------------------------------------------------------------------------------------
        
        /// <summary>
        /// 全部公司
        /// </summary>
        public string OpenZenmerioInfoLockPartCompany(string strUserID, string strGIDS)
        {
            string strTemp = GetCORPID(strUserID.Trim());
            string strSql = "";
            string strFlag = "have";
            string[] arrGIDS = strGIDS.Split(new char[] { ',' });
            for (int i = 0; i < arrGIDS.Length; i++)
            {
                // Same query as OpenZenmerioInfoUnLockPartCompany. The two method names share one
                // rule, so a change to one does not carry over to the other.
                strSql = "select a.bsno from(select bsno from [op_zenmerio] where corpid='" + strTemp.Trim() + "')a where bsno=@BSNO";
                DataTable dt = OpenDataSet(strSql, new SqlParameter[] { new SqlParameter("@BSNO", arrGIDS[i]) }).Tables[0];
                if (dt.Rows.Count == 0) { strFlag = "no"; break; }
            }
            return strFlag;
        }

        /// <summary>
        /// 部门权限
        /// </summary>
        public string OpenZenmerioInfoLockDepartment(string strUserID, string strGIDS)
        {
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strSql = "";
            string strFlag = "have";
            string[] arrGIDS = strGIDS.Split(new char[] { ',' });
            for (int i = 0; i < arrGIDS.Length; i++)
            {
                // Same department query as OpenZenmerioInfoUnLockDepartment.
                strSql = "select a.bsno from (select bsno from [op_zenmerio] where inputby in(select showname from [user] where gid in(select userid from [user_baseinfo] where deptname='" + strTemp1 + "')) and corpid='" + strTemp + "')a where bsno=@BSNO";
                DataTable dt = OpenDataSet(strSql, new SqlParameter[] { new SqlParameter("@BSNO", arrGIDS[i]) }).Tables[0];
                if (dt.Rows.Count == 0) { strFlag = "no"; break; }
            }
            return strFlag;
        }

        /// <summary>
        /// 个人权限
        /// </summary>
        public string OpenZenmerioInfoLockPerson(string strUserID, string strGIDS)
        {
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());
            string strSql = "";
            string strFlag = "have";
            string[] arrGIDS = strGIDS.Split(new char[] { ',' });
            for (int i = 0; i < arrGIDS.Length; i++)
            {
                // Same personal query as OpenZenmerioInfoUnLockPerson: exact INPUTBY and matching
                // CORPID.
                strSql = "select a.bsno from(select bsno from [op_zenmerio] where inputby='" + strTemp1.Trim() + "' and corpid='" + strTemp.Trim() + "')a where bsno=@BSNO";
                DataTable dt = OpenDataSet(strSql, new SqlParameter[] { new SqlParameter("@BSNO", arrGIDS[i]) }).Tables[0];
                if (dt.Rows.Count == 0) { strFlag = "no"; break; }
            }
            return strFlag;
        }

        /// <summary>
        /// 提单确认
        /// </summary>
        public string GetBlissueSelectCompany(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            // Company rule over the VW_OP_BLISSUE view: INPUTBY must be the display name of a
            // company member.
            strSQL = "select BSNO FROM VW_OP_BLISSUE where INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "'))";
            return strSQL;
        }

        public string GetBlissueSelectCompany(string strUserID, string strGID)
        {
            string strSQL = ""; 
            string strTemp = GetCORPID(strUserID.Trim());
            if (strGID != "")
            {
                // Single BSNO check against the company rule.
                strSQL = GetStrSQL("BSNO", "select BSNO FROM VW_OP_BLISSUE where BSNO=@GID and INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "'))", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        public string GetBlissueSelectDEPT(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());
            
            // Department rule as for orders: company membership AND (department entry OR the
            // display name in SALE, OP, DOC or CUSTSERVICE).
            strSQL = "select BSNO FROM VW_OP_BLISSUE where INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_baseinfo where DEPTNAME='" + strTemp1 + "')) or (SALE like '%" + strTemp2 + "%' or OP like '%" + strTemp2 + "%' or DOC like '%" + strTemp2 + "%' or CUSTSERVICE like '%" + strTemp2 + "%'))";
            return strSQL;
        }

        public string GetBlissueSelectDEPT(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());

            if (strGID != "")
            {
                // Single-key form of the department rule on VW_OP_BLISSUE.
                strSQL = GetStrSQL("BSNO", "select BSNO FROM VW_OP_BLISSUE where BSNO=@GID and INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_baseinfo where DEPTNAME='" + strTemp1 + "')) or (SALE like '%" + strTemp2 + "%' or OP like '%" + strTemp2 + "%' or DOC like '%" + strTemp2 + "%' or CUSTSERVICE like '%" + strTemp2 + "%'))", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        public string GetBlissueSelectPerson(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());

            // Personal rule: company membership plus the display name in one of the four role
            // columns.
            strSQL = "select BSNO FROM VW_OP_BLISSUE where INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (SALE like '%" + strTemp1 + "%' or OP like '%" + strTemp1 + "%' or DOC like '%" + strTemp1 + "%' or CUSTSERVICE like '%" + strTemp1 + "%')";           
            return strSQL;
        }

        public string GetBlissueSelectPerson(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());

            if (strGID != "")
            {
                // Single-key form of the personal rule.
                strSQL = GetStrSQL("BSNO", "select BSNO FROM VW_OP_BLISSUE where BSNO=@GID and INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (SALE like '%" + strTemp2 + "%' or OP like '%" + strTemp2 + "%' or DOC like '%" + strTemp2 + "%' or CUSTSERVICE like '%" + strTemp2 + "%')", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- 提单发放
        //-- ---------------------------------------------------------------------------------------------------
        public string GetBlissueListCompany(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            // Bill-list rows link to people through OPNAME rather than INPUTBY, so every scope
            // here tests OPNAME.
            strSQL = "select BSNO FROM op_blissuelist where OPNAME in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "'))";
            return strSQL;
        }

        public string GetBlissueListCompany(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            if (strGID != "")
            {
                // Single BSNO checked against the company rule on OPNAME.
                strSQL = GetStrSQL("BSNO", "select BSNO FROM op_blissuelist where BSNO=@GID and OPNAME in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "'))", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        public string GetBlissueListDEPT(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());

            // Department scope: OPNAME must be a company member AND either a department member's
            // display name or contain the user's display name.
            strSQL = "select BSNO FROM op_blissuelist where OPNAME in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (OPNAME in (select SHOWNAME from [user] where GID in (select USERID from user_baseinfo where DEPTNAME='" + strTemp1 + "')) or (OPNAME like '%" + strTemp2 + "%'))";
            return strSQL;
        }

        public string GetBlissueListDEPT(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());

            if (strGID != "")
            {
                // Single-key form of the department rule.
                strSQL = GetStrSQL("BSNO", "select BSNO FROM op_blissuelist where BSNO=@GID and OPNAME in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (OPNAME in (select SHOWNAME from [user] where GID in (select USERID from user_baseinfo where DEPTNAME='" + strTemp1 + "')) or (OPNAME like '%" + strTemp2 + "%'))", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        public string GetBlissueListPerson(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());

            // Personal scope: OPNAME is a company member and contains the user's display name.
            strSQL = "select BSNO FROM op_blissuelist where OPNAME in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (OPNAME like '%" + strTemp1 + "%')";
            return strSQL;
        }

        public string GetBlissueListPerson(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());

            if (strGID != "")
            {
                // Single-key form of the personal rule.
                strSQL = GetStrSQL("BSNO", "select BSNO FROM op_blissuelist where BSNO=@GID and OPNAME in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (OPNAME like '%" + strTemp2 + "%')", GetGIDParameter(strGID));
            }
            return strSQL;
        }


        //-- ---------------------------------------------------------------------------------------------------
        //-- 放单查询权限
        //-- ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// 全部公司
        /// </summary>
        public string GetSeaImportListCompany(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            // Company rule over op_zenmerio, keyed by BSNO through INPUTBY display names.
            strSQL = "select BSNO FROM op_zenmerio where INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "'))";
            return strSQL;
        }

        public string GetSeaImportListCompany(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // Takes a comma list of BSNO values. Every listed value must pass before a
                // non-empty result comes back.
                strSQL = GetStrSQLAll("BSNO", "select BSNO FROM op_zenmerio where BSNO in(" + strParamNames + ") and INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "'))", parms);
            }
            return strSQL;
        }

        public string GetSeaImportListDEPT(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());

            // The role columns tested here are SALE, OP and CUSTSERVICE only; DOC is not part of
            // this filter.
            strSQL = "select BSNO FROM op_zenmerio where INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_baseinfo where DEPTNAME='" + strTemp1 + "')) or (SALE like '%" + strTemp2 + "%' or OP like '%" + strTemp2 + "%' or CUSTSERVICE like '%" + strTemp2 + "%')) ";
            return strSQL;
        }

        public string GetSeaImportListDEPT(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());

            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // List form of the department rule, with the same three role columns.
                strSQL = GetStrSQLAll("BSNO", "select BSNO FROM op_zenmerio where BSNO in(" + strParamNames + ") and INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_baseinfo where DEPTNAME='" + strTemp1 + "')) or (SALE like '%" + strTemp2 + "%' or OP like '%" + strTemp2 + "%' or CUSTSERVICE like '%" + strTemp2 + "%')) ", parms);
            }
            return strSQL;
        }

        public string GetSeaImportListPerson(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());

            // Personal rule: company membership plus the display name in SALE, OP or CUSTSERVICE.
            strSQL = "select BSNO FROM op_zenmerio where INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (SALE like '%" + strTemp1 + "%' or OP like '%" + strTemp1 + "%' or CUSTSERVICE like '%" + strTemp1 + "%')";
            return strSQL;
        }

        public string GetSeaImportListPerson(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());

            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // List form of the personal rule. All keys must pass.
                strSQL = GetStrSQLAll("BSNO", "select BSNO FROM op_zenmerio where BSNO in(" + strParamNames + ") and INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (SALE like '%" + strTemp2 + "%' or OP like '%" + strTemp2 + "%' or CUSTSERVICE like '%" + strTemp2 + "%')", parms);
            }
            return strSQL;
        }

        /// <summary>
        /// EBILL查询与回录权限
        /// </summary>
        public string GetEBPricequeryLogListCompany(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            // CREATEUSER is matched against the GIDs of info_client rows for the company. Rows
            // with an empty or null CREATEUSER are always included, since those branches sit at
            // the top level of the OR.
            strSQL = "select GID FROM crm_price_carrier_log where CREATEUSER in (select GID from [info_client] where CORPID='" + strTemp + "') or CREATEUSER='' or CREATEUSER is null";
            return strSQL;
        }

        public string GetEBPricequeryLogListCompany(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            if (strGID != "")
            {
                // The outer parentheses make GID=@GID apply to all three OR branches. Without
                // them, any row with a null or empty CREATEUSER would pass whatever key was given.
                strSQL = GetStrSQL("GID", "select GID FROM crm_price_carrier_log where GID=@GID and (CREATEUSER in (select GID from [info_client] where CORPID='" + strTemp + "') or CREATEUSER='' or CREATEUSER is null)", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        public string GetEBPricequeryLogListDEPT(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());
            // Department scope keeps clients whose SALE is the GID of a department member
            // (user_baseinfo joined to user on USERID = GID) or contains the raw strUserID. Log
            // rows with no CREATEUSER are kept as in the company form.
            strSQL = "select GID FROM crm_price_carrier_log where CREATEUSER in (select GID from [info_client] where CORPID='" + strTemp + "' and (SALE in (select u.GID from user_baseinfo ub inner join [user] u on ub.USERID=u.GID where ub.DEPTNAME='" + strTemp1 + "') or SALE like '%" + strUserID + "%')) or CREATEUSER='' or CREATEUSER is null";
            return strSQL;
        }

        public string GetEBPricequeryLogListDEPT(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());
            if (strGID != "")
            {
                // Single-key form of the department rule, again wrapped so that GID=@GID covers
                // every branch.
                strSQL = GetStrSQL("GID", "select GID FROM crm_price_carrier_log where GID=@GID and (CREATEUSER in (select GID from [info_client] where CORPID='" + strTemp + "' and (SALE in (select u.GID from user_baseinfo ub inner join [user] u on ub.USERID=u.GID where ub.DEPTNAME='" + strTemp1 + "') or SALE like '%" + strUserID + "%')) or CREATEUSER='' or CREATEUSER is null)", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        public string GetEBPricequeryLogListPerson(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());
            // Personal scope keeps company clients whose SALE contains the user GID itself, not
            // the display name, plus log rows with no CREATEUSER.
            strSQL = "select GID FROM crm_price_carrier_log where CREATEUSER in (select GID from [info_client] where CORPID='" + strTemp + "' and SALE like '%" + strUserID + "%') or CREATEUSER='' or CREATEUSER is null";
            return strSQL;
        }
        public string GetEBPricequeryLogListPerson(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());
            if (strGID != "")
            {
                // Single-key form of the personal rule, with the OR group in parentheses.
                strSQL = GetStrSQL("GID", "select GID FROM crm_price_carrier_log where GID=@GID and (CREATEUSER in (select GID from [info_client] where CORPID='" + strTemp + "' and SALE like '%" + strUserID + "%') or CREATEUSER='' or CREATEUSER is null)", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        public string GetCrmPriceCarrierListCompany(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            // Price records carry their own CORPID, so company scope is a direct comparison with
            // no user lookups.
            strSQL = "select GID FROM crm_price_carrier where CORPID='" + strTemp + "'";
            return strSQL;
        }

        public string GetCrmPriceCarrierListCompany(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            if (strGID != "")
            {
                // Single GID checked against CORPID.
                strSQL = GetStrSQL("GID", "select GID FROM crm_price_carrier where GID=@GID and CORPID='" + strTemp + "'", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        public string GetCrmPriceCarrierListDEPT(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());
            // Department scope: same company, and MODIFIEDUSER is a department member's GID or
            // contains strUserID. The OR is in parentheses, so the company condition always
            // applies.
            strSQL = "select GID FROM crm_price_carrier where CORPID='" + strTemp + "' and (MODIFIEDUSER in (select u.GID from user_baseinfo ub inner join [user] u on ub.USERID=u.GID where ub.DEPTNAME='" + strTemp1 + "') or MODIFIEDUSER like '%" + strUserID + "%')";
            return strSQL;
        }

        public string GetCrmPriceCarrierListDEPT(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());
            if (strGID != "")
            {
                // Single-key form of the department rule.
                strSQL = GetStrSQL("GID", "select GID FROM crm_price_carrier where GID=@GID and CORPID='" + strTemp + "' and (MODIFIEDUSER in (select u.GID from user_baseinfo ub inner join [user] u on ub.USERID=u.GID where ub.DEPTNAME='" + strTemp1 + "') or MODIFIEDUSER like '%" + strUserID + "%')", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        public string GetCrmPriceCarrierListPerson(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());
            // Personal scope: same company, and MODIFIEDUSER contains the user GID.
            strSQL = "select GID FROM crm_price_carrier where CORPID='" + strTemp + "' and MODIFIEDUSER like '%" + strUserID + "%'";
            return strSQL;
        }

        public string GetCrmPriceCarrierListPerson(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());
            if (strGID != "")
            {
                // Single-key form of the personal rule.
                strSQL = GetStrSQL("GID", "select GID FROM crm_price_carrier where GID=@GID and CORPID='" + strTemp + "' and MODIFIEDUSER like '%" + strUserID + "%'", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- CRM客户资料查询权限管理
        //-- ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// 全部公司
        /// </summary>
        public string GetCRMClientListCompany(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            // Same owned-or-shared rule as GetUnitCompany, applied to crm_info_client.
            strSQL = "select GID FROM crm_info_client where (CORPID='" + strTemp + "' or gid in(select clientid from info_client_share where ISSHARE=1 and companyid='" + strTemp + "'))";
            return strSQL;
        }

        public string GetCRMClientListCompany(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            if (strGID != "")
            {
                // Unlike the check in GetUnitCompany, this check keeps the shared branch, so
                // shared clients also pass.
                strSQL = GetStrSQL("GID", "select GID FROM crm_info_client where GID=@GID and (CORPID='" + strTemp + "' or gid in(select clientid from info_client_share where ISSHARE=1 and companyid='" + strTemp + "'))", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        /// <summary>
        /// 个人权限
        /// </summary>
        public string GetCRMClientListPerson(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());
            // Personal scope has no company condition: any client whose SALE or OPNAME contains
            // the display name qualifies.
            strSQL = "select GID FROM crm_info_client where (SALE like '%" + strTemp1 + "%' or OPNAME like '%" + strTemp1 + "%')";
            return strSQL;
        }

        public string GetCRMClientListPerson(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());
            if (strGID != "")
            {
                // Single-key form of the personal rule. The company lookup above does not feed the
                // query.
                strSQL = GetStrSQL("GID", "select GID FROM crm_info_client where GID=@GID and (SALE like '%" + strTemp1 + "%' or OPNAME like '%" + strTemp1 + "%')", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- CRM客户拜访权限查询
        //-- ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// 全部公司
        /// </summary>
        public string GetCRMClientVisitListCompany(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            strSQL = "select GID FROM crm_info_client_visit where CLIENTGID in(select clientid from crm_info_client where ISSHARE=1 and CORPID='" + strTemp + "')";
            return strSQL;
        }

        public string GetCRMClientVisitListCompany(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            if (strGID != "")
            {
                // Takes the visit by GID and accepts it when its client is owned by the company or
                // shared to it through info_client_share.
                strSQL = GetStrSQL("GID", "select GID FROM crm_info_client_visit where GID=@GID and CLIENTGID in(select GID FROM crm_info_client where CORPID='" + strTemp + "' or gid in(select clientid from info_client_share where ISSHARE=1 and companyid='" + strTemp + "'))", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        /// <summary>
        /// 个人权限
        /// </summary>
        public string GetCRMClientVisitListPerson(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());
            // Personal scope matches the display name inside SALE, CREATEUSER or MODIFIEDUSER,
            // with no company condition.
            strSQL = "select GID FROM crm_info_client_visit where (SALE like '%" + strTemp1 + "%' or CREATEUSER like '%" + strTemp1 + "%' or MODIFIEDUSER like '%" + strTemp1 + "%')";
            return strSQL;
        }

        public string GetCRMClientVisitListPerson(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());
            if (strGID != "")
            {
                // Single-key form of the personal visit rule.
                strSQL = GetStrSQL("GID", "select GID FROM crm_info_client_visit where GID=@GID and (SALE like '%" + strTemp1 + "%' or CREATEUSER like '%" + strTemp1 + "%' or MODIFIEDUSER like '%" + strTemp1 + "%')", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- FAQ权限查询
        //-- ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// 全部公司
        /// </summary>
        public string GetCRMInfoFaqListCompany(string strUserID)
        {
            string strSQL = "";
            string strTemp1 = GetCORPID(strUserID.Trim());
            string strTemp = GetSHOWNAME(strUserID.Trim());
            strSQL = "select GID FROM crm_info_faq where CLIENTGID in(select clientid from crm_info_client where ISSHARE=1 and CORPID='" + strTemp1 + "')";
            return strSQL;
        }

        public string GetCRMInfoFaqListCompany(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp1 = GetCORPID(strUserID.Trim());
            string strTemp = GetSHOWNAME(strUserID.Trim());
            if (strGID != "")
            {
                // top 1 returns at most one row. The FAQ passes when its CLIENTGID belongs to a
                // client the company owns or has had shared with it.
                strSQL = GetStrSQL("GID", "select top 1 GID FROM crm_info_faq where GID=@GID and CLIENTGID in(select GID FROM crm_info_client where CORPID='" + strTemp1 + "' or gid in(select clientid from info_client_share where ISSHARE=1 and companyid='" + strTemp1 + "'))", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        /// <summary>
        /// 个人权限
        /// </summary>
        public string GetCRMInfoFaqListPerson(string strUserID)
        {
            string strSQL = "";
            string strTemp1 = GetCORPID(strUserID.Trim());
            string strTemp = GetSHOWNAME(strUserID.Trim());
            // Personal scope: CREATEUSER contains the raw user GID, or FAQREPLYMAN equals the
            // display name exactly.
            strSQL = "select GID FROM crm_info_faq where CREATEUSER like '%" + strUserID + "%' or FAQREPLYMAN='" + strTemp + "'";
            return strSQL;
        }

        public string GetCRMInfoFaqListPerson(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp1 = GetCORPID(strUserID.Trim());
            string strTemp = GetSHOWNAME(strUserID.Trim());
            if (strGID != "")
            {
                // Single-key form. The parentheses keep the OR under GID=@GID.
                strSQL = GetStrSQL("GID", "select top 1 GID FROM crm_info_faq where GID=@GID and (CREATEUSER like '%" + strUserID + "%' or FAQREPLYMAN='" + strTemp + "')", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- 报价管理权限查询
        //-- ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// 全部公司
        /// </summary>
        public string GetCRMClientQuotationListCompany(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            strSQL = "select GID FROM crm_quotation where CLIENTGID in(select clientid from crm_info_client where ISSHARE=1 and CORPID='" + strTemp + "')";
            return strSQL;
        }

        public string GetCRMClientQuotationListCompany(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            if (strGID != "")
            {
                // The check compares crm_quotation.CORPID with the company directly, without going
                // through the client.
                strSQL = GetStrSQL("GID", "select GID FROM crm_quotation where GID=@GID and CORPID='" + strTemp + "'", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        /// <summary>
        /// 个人权限
        /// </summary>
        public string GetCRMClientQuotationListPerson(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());
            // Personal scope matches the display name in SALE, CREATEUSER or MODIFIEDUSER, with no
            // company condition.
            strSQL = "select GID FROM crm_quotation where (SALE like '%" + strTemp1 + "%' or CREATEUSER like '%" + strTemp1 + "%' or MODIFIEDUSER like '%" + strTemp1 + "%')";
            return strSQL;
        }

        public string GetCRMClientQuotationListPerson(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());
            if (strGID != "")
            {
                // Single-key form of the personal quotation rule.
                strSQL = GetStrSQL("GID", "select GID FROM crm_quotation where GID=@GID and (SALE like '%" + strTemp1 + "%' or CREATEUSER like '%" + strTemp1 + "%' or MODIFIEDUSER like '%" + strTemp1 + "%')", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- 拼箱业务管理
        //-- ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// 全部公司
        /// </summary>
        public string GetSeaImportLCLListCompany(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            // Same company rule as GetSeaImportListCompany. The check below takes a single BSNO
            // instead of a list.
            strSQL = "select BSNO FROM op_zenmerio where INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "'))";
            return strSQL;
        }

        public string GetSeaImportLCLListCompany(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            if (strGID != "")
            {
                // Single-key company check through @GID.
                strSQL = GetStrSQL("BSNO", "select BSNO FROM op_zenmerio where BSNO=@GID and INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "'))", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        public string GetSeaImportLCLListDEPT(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());

            // Department scope: company membership AND (a department member's entry OR INPUTBY
            // containing the user's display name), so the user's own entries pass even without a
            // department match.
            strSQL = "select BSNO FROM op_zenmerio where INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_baseinfo where DEPTNAME='" + strTemp1 + "')) or (INPUTBY like '%" + strTemp2 + "%')) ";
            return strSQL;
        }

        public string GetSeaImportLCLListDEPT(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());

            if (strGID != "")
            {
                // Single-key form of the department rule.
                strSQL = GetStrSQL("BSNO", "select BSNO FROM op_zenmerio where BSNO=@GID and INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_baseinfo where DEPTNAME='" + strTemp1 + "')) or (INPUTBY like '%" + strTemp2 + "%')) ", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        public string GetSeaImportLCLListPerson(string strUserID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());

            // Personal scope: INPUTBY is a company member and contains the display name.
            strSQL = "select BSNO FROM op_zenmerio where INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (INPUTBY like '%" + strTemp1 + "%')";
            return strSQL;
        }

        public string GetSeaImportLCLListPerson(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());

            if (strGID != "")
            {
                // Single-key form of the personal rule.
                strSQL = GetStrSQL("BSNO", "select BSNO FROM op_zenmerio where BSNO=@GID and INPUTBY in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (INPUTBY like '%" + strTemp1 + "%')", GetGIDParameter(strGID));
            }
            return strSQL;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- 销售利润报表
        //-- ---------------------------------------------------------------------------------------------------
        public string GetSaleProfitReportCompany(string strCompanyID, string strShowName)
        {
            // Returns a list of names rather than keys. UNION ALL stacks every company member's
            // SHOWNAME on top of their codename, so a value equal to either form is in the list,
            // and duplicates are kept.
            string strSQL = "select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strCompanyID + "') union all select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + strCompanyID + "')";
            return strSQL;
        }

        public string GetSaleProfitReportDEPT(string strCompanyID, string strDeptName, string strShowName)
        {
            // Department list: company members who are in the department or whose SHOWNAME (first
            // half) or codename (second half) equals strShowName.
            string strSQL = "select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strCompanyID + "') and (GID in (select USERID from user_baseinfo where DEPTNAME='" + strDeptName + "') or SHOWNAME='" + strShowName + "') union all select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + strCompanyID + "') and (GID in (select USERID from user_baseinfo where DEPTNAME='" + strDeptName + "') or codename='" + strShowName + "')";
            return strSQL;
        }

        public string GetSaleProfitReportPerson(string strCompanyID, string strShowName)
        {
            // Personal list: the SHOWNAME and codename of company members, each only when it
            // equals strShowName exactly.
            string strSQL = "select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strCompanyID + "') and SHOWNAME='" + strShowName + "' union all select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + strCompanyID + "') and codename='" + strShowName + "'";
            return strSQL;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- 仓库资料窗体-费用明细-财务锁定发票
        //-- ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// 全部数据，只能锁定自己所属公司的数据
        /// </summary>
        public string GetWmsFeeLockCompany(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // The derived table w merges three sources into (GID, CREATEUSER) pairs keyed by
                // display name. wms uses WMSOP directly, while wms_out and wms_fee turn their
                // CREATEUSER GID into SHOWNAME with a top 1 subquery. UNION drops duplicate pairs,
                // then the company rule is applied to the name. Every supplied GID must pass for
                // GetStrSQLAll to return one.
                string strTemp1 = "select GID FROM (SELECT GID,WMSOP as CREATEUSER FROM wms UNION SELECT GID,CREATEUSER=(select top 1 SHOWNAME from [user] where GID=wms_out.CREATEUSER) FROM wms_out UNION SELECT GID,CREATEUSER=(select top 1 SHOWNAME from [user] where GID=wms_fee.CREATEUSER) FROM wms_fee) as w where GID in (" + strParamNames + ") and CREATEUSER in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "'))";
                strSQL = GetStrSQLAll("GID", strTemp1, parms);
            }
            return strSQL;
        }

        /// <summary>
        /// 部门数据，并且创建人要在自己部门里面。
        /// </summary>
        public string GetWmsFeeLockDEPT(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());
            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // Adds the department rule on top of the company rule: the creator is a department
                // member, or the creator name contains the user's display name.
                string strTemp3 = "select GID FROM (SELECT GID,WMSOP as CREATEUSER FROM wms UNION SELECT GID,CREATEUSER=(select top 1 SHOWNAME from [user] where GID=wms_out.CREATEUSER) FROM wms_out UNION SELECT GID,CREATEUSER=(select top 1 SHOWNAME from [user] where GID=wms_fee.CREATEUSER) FROM wms_fee) as w where GID in (" + strParamNames + ") and CREATEUSER in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (CREATEUSER in (select SHOWNAME from [user] where GID in (select USERID from user_baseinfo where DEPTNAME='" + strTemp1 + "')) or CREATEUSER like '%" + strTemp2 + "%')";
                strSQL = GetStrSQLAll("GID", strTemp3, parms);
            }
            return strSQL;
        }

        /// <summary>
        /// 仓库基本资料-费用明细-财务锁定发票
        /// </summary>
        public string GetWmsFeeLockPerson(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());
            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // Personal rule: company membership plus a creator name containing the display
                // name.
                string strTemp2 = "select GID FROM (SELECT GID,WMSOP as CREATEUSER FROM wms UNION SELECT GID,CREATEUSER=(select top 1 SHOWNAME from [user] where GID=wms_out.CREATEUSER) FROM wms_out UNION SELECT GID,CREATEUSER=(select top 1 SHOWNAME from [user] where GID=wms_fee.CREATEUSER) FROM wms_fee) as w where GID in (" + strParamNames + ") and CREATEUSER in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and CREATEUSER like '%" + strTemp1 + "%'";
                strSQL = GetStrSQLAll("GID", strTemp2, parms);
            }
            return strSQL;
        }

        /// <summary>
        /// 退票驳回
        /// </summary>
        public string GetWmsFeeRejectedCompany(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // Same query as GetWmsFeeLockCompany; rejection and locking use one company rule.
                string strTemp1 = "select GID FROM (SELECT GID,WMSOP as CREATEUSER FROM wms UNION SELECT GID,CREATEUSER=(select top 1 SHOWNAME from [user] where GID=wms_out.CREATEUSER) FROM wms_out UNION SELECT GID,CREATEUSER=(select top 1 SHOWNAME from [user] where GID=wms_fee.CREATEUSER) FROM wms_fee) as w where GID in (" + strParamNames + ") and CREATEUSER in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "'))";
                strSQL = GetStrSQLAll("GID", strTemp1, parms);
            }
            return strSQL;
        }

        /// <summary>
        /// 部门
        /// </summary>
        public string GetWmsFeeRejectedDEPT(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetDEPTNAME(strUserID.Trim());
            string strTemp2 = GetSHOWNAME(strUserID.Trim());
            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // Same query as GetWmsFeeLockDEPT.
                string strTemp3 = "select GID FROM (SELECT GID,WMSOP as CREATEUSER FROM wms UNION SELECT GID,CREATEUSER=(select top 1 SHOWNAME from [user] where GID=wms_out.CREATEUSER) FROM wms_out UNION SELECT GID,CREATEUSER=(select top 1 SHOWNAME from [user] where GID=wms_fee.CREATEUSER) FROM wms_fee) as w where GID in (" + strParamNames + ") and CREATEUSER in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and (CREATEUSER in (select SHOWNAME from [user] where GID in (select USERID from user_baseinfo where DEPTNAME='" + strTemp1 + "')) or CREATEUSER like '%" + strTemp2 + "%')";
                strSQL = GetStrSQLAll("GID", strTemp3, parms);
            }
            return strSQL;
        }

        /// <summary>
        /// 个人
        /// </summary>
        public string GetWmsFeeRejectedPerson(string strUserID, string strGID)
        {
            string strSQL = "";
            string strTemp = GetCORPID(strUserID.Trim());
            string strTemp1 = GetSHOWNAME(strUserID.Trim());
            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // Same query as GetWmsFeeLockPerson.
                string strTemp2 = "select GID FROM (SELECT GID,WMSOP as CREATEUSER FROM wms UNION SELECT GID,CREATEUSER=(select top 1 SHOWNAME from [user] where GID=wms_out.CREATEUSER) FROM wms_out UNION SELECT GID,CREATEUSER=(select top 1 SHOWNAME from [user] where GID=wms_fee.CREATEUSER) FROM wms_fee) as w where GID in (" + strParamNames + ") and CREATEUSER in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strTemp + "')) and CREATEUSER like '%" + strTemp1 + "%'";
                strSQL = GetStrSQLAll("GID", strTemp2, parms);
            }
            return strSQL;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- 仓库资料，入库单
        //-- ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// 全部公司
        /// </summary>
        public string GetWmsListCompany(string strCompanyID)
        {
            string strSQL = "";
            // Takes the company GID directly. A receipt qualifies when WMSOP is a company member's
            // display name OR its own CORPID is the company, so either link is enough.
            strSQL = "select gid FROM wms where WMSOP in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strCompanyID + "')) or CORPID='" + strCompanyID + "'";
            return strSQL;
        }

        public string GetWmsListCompany(string strCompanyID, string strGID)
        {
            string strSQL = "";
            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // List form of the company rule. The parentheses keep the OR under the gid IN
                // list.
                strSQL = GetStrSQLAll("gid", "select gid FROM wms where gid in(" + strParamNames + ") and (WMSOP in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strCompanyID + "')) or CORPID='" + strCompanyID + "')", parms);
            }
            return strSQL;
        }

        /// <summary>
        /// 部门权限
        /// </summary>
        public string GetWmsListDEPT(string strDeptName, string strCompanyID, string strShowName)
        {
            string strSQL = "";
            string strTemp = "";
            // user_baseinfo stores the company by name, so the GID is turned into a name first. An
            // unknown GID gives an empty name.
            strTemp = GetCORPNAME(strCompanyID.Trim());
            // The OR sits at the top level, so a receipt whose WMSOP contains strShowName
            // qualifies whatever its department or company.
            strSQL = "select gid FROM wms where WMSOP in (select SHOWNAME from [user] where GID in (select USERID from user_baseinfo where DEPTNAME='" + strDeptName + "' and COMPANYNAME='"+strTemp+"')) or WMSOP like '%" + strShowName + "%'";
            return strSQL;
        }
        
        /// <summary>
        /// The key list is the second argument here but the second-to-last in GetWmsListPerson's
        /// check overload, so positional calls must follow each signature.
        /// </summary>
        public string GetWmsListDEPT(string strDeptName, string strGID, string strCompanyID, string strShowName)
        {
            string strSQL = ""; 
            string strTemp = "";
            strTemp = GetCORPNAME(strCompanyID.Trim());
            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // List form of the department rule. Here the OR is wrapped, so the gid IN list
                // applies to both branches.
                strSQL = GetStrSQLAll("gid", "select gid FROM wms where gid in(" + strParamNames + ") and (WMSOP in (select SHOWNAME from [user] where GID in (select USERID from user_baseinfo where DEPTNAME='" + strDeptName + "' and COMPANYNAME='"+strTemp+"')) or WMSOP like '%" + strShowName + "%') ", parms);
            }
            return strSQL;
        }

        /// <summary>
        /// 个人权限
        /// </summary>
        public string GetWmsListPerson(string strShowName, string strCompanyID)
        {
            string strSQL = "";
            // Personal scope: WMSOP is a company member's display name and also contains
            // strShowName.
            strSQL = "select gid FROM wms where WMSOP in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strCompanyID + "')) and (WMSOP like '%" + strShowName + "%')";
            return strSQL;
        }
        
        public string GetWmsListPerson(string strShowName, string strGID, string strCompanyID)
        {
            string strSQL = "";
            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // List form of the personal rule.
                strSQL = GetStrSQLAll("gid", "select gid FROM wms where gid in(" + strParamNames + ") and WMSOP in (select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strCompanyID + "')) and (WMSOP like '%" + strShowName + "%')", parms);
            }
            return strSQL;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- 仓库资料，出库单
        //-- ---------------------------------------------------------------------------------------------------
        
        /// <summary>
        /// 全部权限
        /// </summary>
        public string GetWmsOutListCompany(string strCompanyID)
        {
            string strSQL = "";
            // wms_out.CREATEUSER holds user GIDs, so it is compared with user_company USERID
            // values directly, with no SHOWNAME step.
            strSQL = "select gid FROM wms_out where CREATEUSER in (select USERID from user_company where COMPANYID='" + strCompanyID + "') or CORPID='" + strCompanyID + "'";
            return strSQL;
        }
        
        public string GetWmsOutListCompany(string strCompanyID, string strGID)
        {
            string strSQL = "";
            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // List form of the company rule, with the OR in parentheses.
                strSQL = GetStrSQLAll("gid", "select gid FROM wms_out where gid in(" + strParamNames + ") and (CREATEUSER in (select USERID from user_company where COMPANYID='" + strCompanyID + "') or CORPID='" + strCompanyID + "')", parms);
            }
            return strSQL;
        }

        /// <summary>
        /// 部门权限
        /// </summary>
        public string GetWmsOutListDEPT(string strDeptName, string strCompanyID, string strUserID)
        {
            string strSQL = ""; 
            string strTemp = "";
            strTemp = GetCORPNAME(strCompanyID.Trim());
            // Department match uses user_baseinfo USERID values for the department and company
            // name, or CREATEUSER containing strUserID. The OR is top-level.
            strSQL = "select gid FROM wms_out where CREATEUSER in (select USERID from user_baseinfo where DEPTNAME='" + strDeptName + "' and COMPANYNAME='" + strTemp + "') or CREATEUSER like '%" + strUserID + "%'";
            return strSQL;
        }

        public string GetWmsOutListDEPT(string strDeptName, string strGID, string strCompanyID, string strUserID)
        {
            string strSQL = ""; 
            string strTemp = "";
            strTemp = GetCORPNAME(strCompanyID.Trim());
            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // List form of the department rule, wrapped so the gid IN list covers both
                // branches.
                strSQL = GetStrSQLAll("gid", "select gid FROM wms_out where gid in(" + strParamNames + ") and (CREATEUSER in (select USERID from user_baseinfo where DEPTNAME='" + strDeptName + "' and COMPANYNAME='"+strTemp+"') or CREATEUSER like '%" + strUserID + "%') ", parms);
            }
            return strSQL;
        }

        /// <summary>
        /// 个人权限
        /// </summary>
        public string GetWmsOutListPerson(string strUserID, string strCompanyID)
        {
            string strSQL = "";
            // Personal scope: CREATEUSER is a company member's GID and contains strUserID.
            strSQL = "select gid FROM wms_out where CREATEUSER in (select USERID from user_company where COMPANYID='" + strCompanyID + "') and (CREATEUSER like '%" + strUserID + "%')";
            return strSQL;
        }

        public string GetWmsOutListPerson(string strUserID, string strGID, string strCompanyID)
        {
            string strSQL = ""; 
            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // List form of the personal rule.
                strSQL = GetStrSQLAll("gid", "select gid FROM wms_out where gid in(" + strParamNames + ") and CREATEUSER in (select USERID from user_company where COMPANYID='" + strCompanyID + "') and (CREATEUSER like '%" + strUserID + "%')", parms);
            }
            return strSQL;
        }

        public string GetImportReceiptListCompany(string strCompanyID)
        {
            string strPartCompanyStr = "";
            // Fragment form: only the company GID is applied, as a leading " and " clause.
            strPartCompanyStr = " and CORPID='" + strCompanyID.Trim() + "' ";
            return strPartCompanyStr;
        }

        public string GetImportReceiptListDEPT(string strCompanyID, string strShowName, string strDeptName)
        {
            string strPartCompanyStr = "";
            // ENTEROPERATOR holds display names, so it is compared with department members'
            // SHOWNAME or must contain strShowName, always inside the company.
            strPartCompanyStr = " and CORPID='" + strCompanyID.Trim() + "' and ( ENTEROPERATOR in (select showname from [user] where gid in (select userid from [user_baseinfo] where deptname='" + strDeptName.Trim() + "')) or ENTEROPERATOR like '%" + strShowName.Trim() + "%')";
            return strPartCompanyStr;
        }

        public string GetImportReceiptListPerson(string strCompanyID, string strShowName)
        {
            string strPartCompanyStr = "";
            // Personal fragment: the company plus ENTEROPERATOR containing the display name.
            strPartCompanyStr = " and CORPID='" + strCompanyID.Trim() + "' and ENTEROPERATOR like '%" + strShowName.Trim() + "%'";
            return strPartCompanyStr;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- 特价费用-公共录入界面
        //-- ---------------------------------------------------------------------------------------------------
        public string GetCodeFeeTemplateSetCompany(string strCompanyID)
        {
            string strPartCompanyStr = "";
            // Company fragment for code_fee_template queries, applied by appending to the caller's
            // WHERE clause.
            strPartCompanyStr = " and CORPID='" + strCompanyID.Trim() + "' ";
            return strPartCompanyStr;
        }
        public string GetCodeFeeTemplateSetCompany(string strCompanyID, string strGID)
        {
            string strSQL = ""; 
            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // Check form using code_fee_template.CORPID. Every listed gid must pass.
                strSQL = GetStrSQLAll("gid", "select gid FROM code_fee_template where gid in(" + strParamNames + ") and CORPID='" + strCompanyID.Trim() + "'", parms);
            }
            return strSQL;
        }

        /// <summary>
        /// Argument order is company, user, department here, but department, keys, company, user in
        /// the check overload below.
        /// </summary>
        public string GetCodeFeeTemplateSetDEPT(string strCompanyID, string strUserID, string strDeptName)
        {
            string strPartCompanyStr = "";
            // CREATEUSER holds user GIDs here: a department member's gid or exactly the trimmed
            // strUserID.
            strPartCompanyStr = " and CORPID='" + strCompanyID.Trim() + "' and ( CREATEUSER in (select gid from [user] where gid in (select userid from [user_baseinfo] where deptname='" + strDeptName.Trim() + "')) or CREATEUSER='" + strUserID.Trim() + "')";
            return strPartCompanyStr;
        }

        public string GetCodeFeeTemplateSetDEPT(string strDeptName, string strGID, string strCompanyID, string strUserID)
        {
            string strSQL = "";
            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // List form of the department rule.
                strSQL = GetStrSQLAll("gid", "select gid FROM code_fee_template where gid in(" + strParamNames + ") and CORPID='" + strCompanyID.Trim() + "' and ( CREATEUSER in (select gid from [user] where gid in (select userid from [user_baseinfo] where deptname='" + strDeptName.Trim() + "')) or CREATEUSER='" + strUserID.Trim() + "')", parms);
            }
            return strSQL;
        }

        public string GetCodeFeeTemplateSetPerson(string strCompanyID, string strUserID)
        {
            string strPartCompanyStr = "";
            // Personal fragment: the company plus CREATEUSER equal to the trimmed user GID.
            strPartCompanyStr = " and CORPID='" + strCompanyID.Trim() + "' and CREATEUSER='" + strUserID.Trim() + "'";
            return strPartCompanyStr;
        }

        public string GetCodeFeeTemplateSetPerson(string strUserID, string strGID, string strCompanyID)
        {
            string strSQL = "";
            if (strGID != "")
            {
                string strParamNames;
                SqlParameter[] parms = GetGIDParameters(strGID, out strParamNames);
                // List form of the personal rule. Here the user GID comes first and the company
                // last.
                strSQL = GetStrSQLAll("gid", "select gid FROM code_fee_template where gid in(" + strParamNames + ") and CORPID='" + strCompanyID.Trim() + "' and CREATEUSER='" + strUserID.Trim() + "'", parms);
            }
            return strSQL;
        }

        //-- ---------------------------------------------------------------------------------------------------
        //-- 出入库对账报表
        //-- ---------------------------------------------------------------------------------------------------
        public string GetRptWmsSettlementListIndexCompany(string strCompanyID)
        {
            string strPartCompanyStr = "";
            // Company fragment for the settlement report.
            strPartCompanyStr = " and CORPID='" + strCompanyID.Trim() + "' ";
            return strPartCompanyStr;
        }

        public string GetRptWmsSettlementListIndexDEPT(string strCompanyID, string strUserID, string strDeptName)
        {
            string strPartCompanyStr = "";
            // The department branch compares CREATEUSER with department members' display names;
            // the other branch requires CREATEUSER to equal the trimmed strUserID.
            strPartCompanyStr = " and CORPID='" + strCompanyID.Trim() + "' and (CREATEUSER in (select showname from [user] where gid in (select userid from [user_baseinfo] where deptname='" + strDeptName.Trim() + "')) or CREATEUSER='" + strUserID.Trim() + "')";
            return strPartCompanyStr;
        }

        public string GetRptWmsSettlementListIndexPerson(string strCompanyID, string strUserID)
        {
            string strPartCompanyStr = "";
            // Personal fragment: the company plus CREATEUSER equal to the trimmed strUserID.
            strPartCompanyStr = " and CORPID='" + strCompanyID.Trim() + "' and CREATEUSER='" + strUserID.Trim() + "'";
            return strPartCompanyStr;
        }
    }
}

/*
 * Data-access layer of a sea-freight booking system, gathered into one class. It covers drop-down
 * lookups, single-value reads, and writes for bookings, containers, transit legs, letters,
 * bill-issue records, clients, contacts and settings. Every method builds SQL text and runs it
 * through SqlHelper on ConnectionStringLocalTransaction. Results follow fixed conventions: DataSet
 * readers mostly return null for no rows, string readers return "" for no match, and writers
 * return "" on success or a message text on failure. Many methods first call GetCORPID or
 * GetSHOWNAME to scope rows by the user's company or to store a display name. Only container
 * import and clearing, client sharing and the ETD change use an explicit SqlTransaction; every
 * other statement commits on its own.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using CalbeRo.DataAccess;


namespace CalbeRo.EntityDA
{
    /// <summary>
    /// T_ALL_DA的数据访问层。
    /// </summary>
    public class T_ALL_DA
    {
        #region 通用下拉列表数据链接数据库返回
        /// <summary>
        /// Runs a complete statement supplied by the caller as a non-query. SqlHelper's bool is
        /// passed back unchanged, so the caller gets no message text, only success or failure.
        /// </summary>
        public bool GetExecuteSqlCommand(string strSQL)
        {
            return SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, strSQL);
        }
        #endregion 通用下拉列表数据链接数据库返回

        #region 通用取某个文本框返回
        /// <summary>
        /// Reads a single scalar-like value: the column strfield of the first row the query
        /// returns, converted with ToString, so a DBNull comes back as "". getCodeRule and
        /// SetAddClient use it this way. For example, GetStrSQL("num", "select count(...) as num
        /// ...") returns "0" when nothing matches, and that text is then fed to int.Parse.
        /// </summary>
        public string GetStrSQL(string strfield, string strSQL)
        {
            // Starts as "" so that a null DataSet, or a result with no rows, falls through to the
            // empty string without any further branch.
            string strfieldtext = "";
            System.Data.DataSet companyResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            if (companyResult != null)
            {
                if (companyResult.Tables[0].Rows.Count > 0)
                {
                    // Only the first row is read. When several rows match, the value returned
                    // depends on the query's own ORDER BY or TOP, so callers that need a
                    // particular row must order the query themselves.
                    strfieldtext = companyResult.Tables[0].Rows[0][strfield].ToString();
                }
            }
            return strfieldtext;
        }
        /// <summary>
        /// Runs any select and maps the result to the null convention the rest of the class uses. A
        /// DataSet whose first table has at least one row is returned as is. No rows, or any
        /// exception while reading Tables[0] (for example a null DataSet), gives null. getCodeRule,
        /// GetClientSignInInsert, GetEditSeaeAdjustETD and the multi-row container import test only
        /// for null because of this.
        /// </summary>
        public DataSet GetAllSQL(string strSQL)
        {
            DataSet companyResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            // The try covers the Tables[0] access. A DataSet without tables, or a null one, ends
            // in the catch, which gives the same null as an empty result.
            try
            {
                if (companyResult.Tables[0].Rows.Count <= 0)
                {
                    companyResult = null;
                }
            }
            catch
            {
                companyResult = null;
            }
            return companyResult;
        }
        #endregion 取某个文本框返回

        /// <summary>
        /// Unlike GetAllSQL, this passes back whatever SqlHelper.ExecuteDataset returns, with no
        /// null mapping for an empty result. The DataSet created first is replaced by that result
        /// before it is ever used.
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            DataSet ds = new DataSet();
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }

        #region 自动生成编号
        /// <summary>
        /// Builds an identifier by prefixing sName to a fresh GUID with its hyphens removed. The
        /// GUID part is always 32 hexadecimal characters, so the prefix "BS" yields a 34-character
        /// value. Nothing is read from or written to the database, and every call returns a
        /// different value.
        /// </summary>
        public string getSQLID(string sName)
        {
            string sql = System.Guid.NewGuid().ToString();
            sql = sql.Replace("-", "");
            sql = sName + sql;
            return sql;
        }
        #endregion 自动生成编号

        #region 取公司对象
        /// <summary>
        /// 取公司对象
        /// </summary>
        public string GetCORPID(string strUserID)
        {
            string strCORPID;
            // Takes a company linked to the user in user_company, limited to companies whose
            // company row is neither deleted nor disabled. The query has no ORDER BY, so with
            // several links the first row the database returns wins. The id comes back as text, or
            // "" when the user has no active company. Many lists and writers below call this first
            // to scope their rows by company.
            string sql = "select COMPANYID from user_company where USERID='" + strUserID + "' and COMPANYID in (select GID from [company] where ISDELETED=0 and ISDISABLE=0)";
            DataSet CORPIDResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            // Tables[0] is indexed directly, so this relies on OpenSqlDataSet returning a DataSet
            // that holds a table. An empty table takes the else branch and gives "".
            if (CORPIDResult.Tables[0].Rows.Count > 0)
            {
                strCORPID = CORPIDResult.Tables[0].Rows[0]["COMPANYID"].ToString();
            }
            else
            {
                strCORPID = "";
            }
            return strCORPID;
        }
        #endregion 取公司对象

        #region 取部门对象
        /// <summary>
        /// 取部门对象
        /// </summary>
        public string GetDEPTGID(string strUserID)
        {
            // Resolves the user's company through GetCORPID, then returns the GID of the first
            // sys_dept row whose LINKID is that company. When the user has no active company, the
            // lookup runs with LINKID='' and returns "" unless a department has an empty LINKID.
            string strCORPID = GetCORPID(strUserID);
            string val;
            string sql = "select GID from sys_dept where LINKID='" + strCORPID + "'";
            DataSet CORPIDResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            if (CORPIDResult.Tables[0].Rows.Count > 0)
            {
                val = CORPIDResult.Tables[0].Rows[0]["GID"].ToString();
            }
            else
            {
                val = "";
            }
            return val;
        }
        #endregion 取部门对象

        #region 登录人员名
        public string GetSHOWNAME(string strUserID)
        {
            string strCORPID;
            // Returns the display name of a non-deleted user by GID, or "" when none matches.
            // Writers such as the bill-issue and client methods call this to turn a user id into
            // the name stored in OPNAME columns.
            string sql = "select SHOWNAME from [user] where GID='" + strUserID + "' and ISDELETED=0";
            DataSet CORPIDResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            if (CORPIDResult.Tables[0].Rows.Count > 0)
            {
                strCORPID = CORPIDResult.Tables[0].Rows[0]["SHOWNAME"].ToString();
            }
            else
            {
                strCORPID = "";
            }
            return strCORPID;
        }
        #endregion 登录人员名

        #region 海运出口、海运进口、空运进口、空运出口单选数据
        public string GetTCodeBsstatus(string strBSTYPE, bool strBSSTATUS)
        {
            string COLOR;
            // strBSSTATUS is a bool, so concatenation writes it as the text True or False, and the
            // BSSTATUS values in code_bsstatus must match that spelling. For example, BSTYPE 'x'
            // with true looks up BSSTATUS='True'. The result is the COLOR of the first matching
            // row, or "" when no row matches.
            string sql = "select COLOR from code_bsstatus where BSTYPE='" + strBSTYPE + "' and BSSTATUS='" + strBSSTATUS + "'";
            DataSet BsstatusResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            if (BsstatusResult.Tables[0].Rows.Count > 0)
            {
                COLOR = BsstatusResult.Tables[0].Rows[0]["COLOR"].ToString();
            }
            else
            {
                COLOR = "";
            }
            return COLOR;
        }
        #endregion 海运出口、海运进口、空运进口、空运出口单选数据

        #region 费目颜色
        public string GetTCodeFeeColor(string strFEESTATU)
        {
            string COLOR;
            // Maps a fee status to its display colour. The first match's COLOR is returned, or ""
            // when the status has no entry, so callers can fall back to a default style on an
            // empty string.
            string sql = "select COLOR from code_fee_color where FEESTATU='" + strFEESTATU + "'";
            DataSet FeeColorResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            if (FeeColorResult.Tables[0].Rows.Count > 0)
            {
                COLOR = FeeColorResult.Tables[0].Rows[0]["COLOR"].ToString();
            }
            else
            {
                COLOR = "";
            }
            return COLOR;
        }
        #endregion 费目颜色

        #region 代码服务
        public DataSet GetTCodeService()
        {
            // Returns the whole code_service table ordered by SERVICE, or null when the table is
            // empty. Callers binding a drop-down check for null before setting the data source.
            string sql = "select * from code_service order by [SERVICE]";
            DataSet BsstatusResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            if (BsstatusResult.Tables[0].Rows.Count <= 0)
            {
                BsstatusResult = null;
            }
            return BsstatusResult;
        }
        #endregion 代码服务

        #region 代码付运条款
        public DataSet GetTCodeFrt()
        {
            // Returns every freight-term code ordered by FRT, or null when code_frt has no rows.
            // The shape matches GetTCodeService, so the same binding code can serve both.
            string sql = "select * from code_frt order by [FRT]";
            DataSet BsstatusResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            if (BsstatusResult.Tables[0].Rows.Count <= 0)
            {
                BsstatusResult = null;
            }
            return BsstatusResult;
        }
        #endregion 代码付运条款

        #region 代码订单来源
        public DataSet GetTCodeSource(string strUserID)
        {
            // Returns the order sources visible to the user's company. Rows with an empty or null
            // CORPID are shared by every company. Rows whose CORPID equals the company found by
            // GetCORPID are added to them. Results are ordered by SOURCENAME, and the method
            // returns null when nothing matches or reading the result fails.
            string strCORPID = GetCORPID(strUserID);
            string sql = "select * from code_source where CORPID='' or CORPID is null or CORPID='" + strCORPID + "' order by SOURCENAME";
            DataSet BsstatusResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (BsstatusResult.Tables[0].Rows.Count <= 0)
                {
                    BsstatusResult = null;
                }
            }
            catch
            {
                BsstatusResult = null;
            }
            return BsstatusResult;
        }
        #endregion 代码订单来源

        #region 代码订单来源明细
        public DataSet GetTCodeSourceDetail(string strSOURCEID)
        {
            // Returns the detail rows of one order source, matched on SOURCEID and ordered by
            // SOURCEDETAIL. GetTCodeSource supplies the ids. Returns null when the source has no
            // details.
            string sql = "select * from code_source_detail where SOURCEID='" + strSOURCEID + "' order by SOURCEDETAIL";
            DataSet BsstatusResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (BsstatusResult.Tables[0].Rows.Count <= 0)
                {
                    BsstatusResult = null;
                }
            }
            catch
            {
                BsstatusResult = null;
            }
            return BsstatusResult;
        }
        #endregion 代码订单来源明细

        #region 用户、角色列表
        public DataSet GetOP(string strUserID, string rName)
        {
            // Returns CODENAME and SHOWNAME of enabled, non-deleted users of the caller's company
            // who hold the attribute named rName with value 'true' in user_userattribute. The
            // company comes from GetCORPID, so a caller without an active company is matched
            // against COMPANYID=''.
            string strCORPID = GetCORPID(strUserID);
            string sql = "select CODENAME,SHOWNAME from [user] where GID in(select USERID from user_company where COMPANYID='" + strCORPID + "' and USERID in(select USERID from user_userattribute where ATTRIBUTEID in(select GID from user_attribute where [NAME]='" + rName + "') and value='true')) and ISDISABLE=0 and ISDELETED=0";
            // A blank rName removes the attribute-name filter, so any user with at least one
            // attribute set to 'true' qualifies. rName is trimmed only for this test; in the query
            // above it is used exactly as given.
            if (rName.Trim() == "")
            {
                sql = "select CODENAME,SHOWNAME from [user] where GID in(select USERID from user_company where COMPANYID='" + strCORPID + "' and USERID in(select USERID from user_userattribute where ATTRIBUTEID in(select GID from user_attribute) and value='true')) and ISDISABLE=0 and ISDELETED=0";
            }
            DataSet companyResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (companyResult.Tables[0].Rows.Count <= 0)
                {
                    companyResult = null;
                }
            }
            catch
            {
                companyResult = null;
            }
            return companyResult;
        }
        #endregion 用户、角色列表

        #region 销售
        public DataSet GetSALE(string strUserID, string rName)
        {
            // Uses the same attribute filter as GetOP, with GID fixed to strUserID. The result
            // therefore holds at most the caller's own row, and only when the caller has the rName
            // attribute set to 'true' within their active company. Otherwise it returns null.
            string strCORPID = GetCORPID(strUserID);
            string sql = "select CODENAME,SHOWNAME from [user] where GID in(select USERID from user_company where COMPANYID='" + strCORPID + "' and USERID in(select USERID from user_userattribute where ATTRIBUTEID in(select GID from user_attribute where [NAME]='" + rName + "') and value='true')) and ISDISABLE=0 and ISDELETED=0 and GID='" + strUserID + "'";
            DataSet companyResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (companyResult.Tables[0].Rows.Count <= 0)
                {
                    companyResult = null;
                }
            }
            catch
            {
                companyResult = null;
            }
            return companyResult;
        }
        #endregion 销售

        #region Crm客户数据访问
        public DataSet GetWebCrmClient(string strIS, string strCompanyID)
        {
            // strIS is inserted as a column name, not as a value. Passing ISSHIPPER produces
            // ISSHIPPER='True', so it must name one of info_client's flag columns. The list covers
            // active clients (ISSTOP=0) that are owned by strCompanyID or shared with it through
            // info_client_share with ISSHARE=1. Results are ordered by CODENAME; null when nothing
            // matches.
            string sql = "select CODENAME,SHORTNAME from info_client where " + strIS + "='True' and ISSTOP=0 and (CORPID='" + strCompanyID + "' or gid in(select clientid from info_client_share where ISSHARE=1 and companyid='" + strCompanyID + "')) order by CODENAME";
            DataSet customerResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (customerResult.Tables[0].Rows.Count <= 0)
                {
                    customerResult = null;
                }
            }
            catch
            {
                customerResult = null;
            }
            return customerResult;
        }
        public DataSet GetWebCrmClient(string strIS, string strIS2, string strCompanyID)
        {
            // n records whether the first flag has been written, so that the second flag is joined
            // with OR. The 1=1 lets the text continue with AND before the opening bracket. At
            // least one of strIS and strIS2 must be non-blank, or the bracket stays empty.
            // Example: ISSHIPPER and ISCONSIGNEE produce (ISSHIPPER='True' or ISCONSIGNEE='True'
            // ).
            int n = 0;
            string sql = "select CODENAME,SHORTNAME from info_client where 1=1 and (";
            if (strIS.Trim() != "")
            {
                sql = sql + strIS + "='True'";
                n = 1;
            }
            if (strIS2.Trim() != "")
            {
                if (n == 1)
                {
                    sql = sql + " or " + strIS2 + "='True' ";
                }
                else
                {
                    sql = sql + strIS2 + "='True' ";
                }
            }
            // Closes the bracket and adds the same scope as the two-argument overload: active
            // clients owned by strCompanyID plus those shared with it. Results are sorted by
            // CODENAME.
            sql = sql + ") and ISSTOP=0 and (CORPID='" + strCompanyID + "' or gid in(select clientid from info_client_share where ISSHARE=1 and companyid='" + strCompanyID + "')) order by CODENAME";
            DataSet customerResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (customerResult.Tables[0].Rows.Count <= 0)
                {
                    customerResult = null;
                }
            }
            catch
            {
                customerResult = null;
            }
            return customerResult;
        }
        public DataSet GetWebCrmClientCODENAME(string strIS, string strCODENAME)
        {
            // Returns the full info_client rows with the given CODENAME whose strIS flag column is
            // 'True'. Unlike the list methods above, it applies no company, sharing or ISSTOP
            // filter, so a stopped client or another company's client is found too.
            string sql = "select * from info_client where " + strIS + "='True' and CODENAME='" + strCODENAME + "' order by CODENAME";
            DataSet customerResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (customerResult.Tables[0].Rows.Count <= 0)
                {
                    customerResult = null;
                }
            }
            catch
            {
                customerResult = null;
            }
            return customerResult;
        }
        #endregion Crm客户数据访问

        #region 船公司航线
        public DataSet GetTCodeLanes()
        {
            // Returns the whole code_lanes table in no particular order, or null when it is empty.
            string sql = "select * from code_lanes";
            DataSet BsstatusResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (BsstatusResult.Tables[0].Rows.Count <= 0)
                {
                    BsstatusResult = null;
                }
            }
            catch
            {
                BsstatusResult = null;
            }
            return BsstatusResult;
        }
        #endregion 船公司航线

        #region 取客户提单关系
        public string GetBLCONTENT(string strName)
        {
            string strCORPID;
            // Reads BLCONTENT of the client whose CODENAME equals strName. The first row's value
            // is returned, or "" when no client has that code.
            string sql = "select BLCONTENT from info_client where CODENAME='" + strName + "'";
            DataSet CORPIDResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            if (CORPIDResult.Tables[0].Rows.Count > 0)
            {
                strCORPID = CORPIDResult.Tables[0].Rows[0]["BLCONTENT"].ToString();
            }
            else
            {
                strCORPID = "";
            }
            return strCORPID;
        }
        #endregion 取客户提单关系

        #region 船名下拉列表
        public DataSet GetTCodeVessel()
        {
            // Returns the whole code_vessel table. The id a user picks from it is what
            // GetTCodeVoyno expects, to narrow the voyages.
            string sql = "select * from code_vessel";
            DataSet BsstatusResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (BsstatusResult.Tables[0].Rows.Count <= 0)
                {
                    BsstatusResult = null;
                }
            }
            catch
            {
                BsstatusResult = null;
            }
            return BsstatusResult;
        }
        #endregion 船名下拉列表

        #region 航次下拉列表
        public DataSet GetTCodeVoyno(string strVESSEL)
        {
            // strVESSEL is compared with VSID, so callers pass the vessel's id rather than its
            // name. Returns null when that vessel has no voyages in code_voyno.
            string sql = "select * from code_voyno where VSID='" + strVESSEL + "'";
            DataSet BsstatusResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (BsstatusResult.Tables[0].Rows.Count <= 0)
                {
                    BsstatusResult = null;
                }
            }
            catch
            {
                BsstatusResult = null;
            }
            return BsstatusResult;
        }
        #endregion 航次下拉列表

        #region 港口代码
        public DataSet GetTCodeLoadport()
        {
            // Returns every loading port ordered by PORT, or null when code_loadport is empty.
            string sql = "select * from code_loadport order by PORT";
            DataSet BsstatusResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (BsstatusResult.Tables[0].Rows.Count <= 0)
                {
                    BsstatusResult = null;
                }
            }
            catch
            {
                BsstatusResult = null;
            }
            return BsstatusResult;
        }
        #endregion 港口代码

        #region 目的港下拉列表
        public DataSet GetTCodeDisport(string strSel)
        {
            string sql = "";
            // Only an exact empty string takes this branch. It returns the first 50 ports by PORT,
            // so an unfiltered drop-down stays short; any other value becomes a prefix search.
            if (strSel == "")
            {
                sql = "select top 50 * from code_disport order by PORT";
            }
            else
            {
                // Single quotes in strSel are doubled before the value goes inside the LIKE
                // literal. The trailing % makes this a starts-with match, so "SHA" finds every
                // PORT beginning with SHA, sorted by PORT.
                sql = "select * from code_disport where PORT like '" + strSel.Replace("'", "''") + "%' order by PORT";
            }
            DataSet BsstatusResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (BsstatusResult.Tables[0].Rows.Count <= 0)
                {
                    BsstatusResult = null;
                }
            }
            catch
            {
                BsstatusResult = null;
            }
            return BsstatusResult;
        }
        #endregion 目的港下拉列表

        #region 商品分类
        /// <summary>
        /// 商品分类
        /// </summary>
        public DataSet GetYunJiaGroupBy(string strGroupBy)
        {
            // Runs the caller's complete query text and applies the same null rule as GetAllSQL.
            // Nothing here adds grouping or filtering; any GROUP BY must already be in strGroupBy.
            DataSet companyResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strGroupBy);
            try
            {
                if (companyResult.Tables[0].Rows.Count <= 0)
                {
                    companyResult = null;
                }
            }
            catch
            {
                companyResult = null;
            }
            return companyResult;
        }
        #endregion 商品分类

        #region 包装类型数据访问
        public DataSet GetTCodePackage()
        {
            // Returns all package types ordered by PKGS, or null when code_package has no rows.
            string sql = "select * from code_package order by PKGS";
            DataSet customerResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (customerResult.Tables[0].Rows.Count <= 0)
                {
                    customerResult = null;
                }
            }
            catch
            {
                customerResult = null;
            }
            return customerResult;
        }
        #endregion 包装类型数据访问


        #region 商品代码数据访问
        public DataSet GetTCodeGoods()
        {
            // Returns four columns of code_goods ordered by GOODCODE, or null when the table is
            // empty. GetGoodsTb runs the same query without the null mapping.
            string sql = "select GID, GOODCODE, GOODNAME, DESCRIP from code_goods order by GOODCODE";
            DataSet customerResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (customerResult.Tables[0].Rows.Count <= 0)
                {
                    customerResult = null;
                }
            }
            catch
            {
                customerResult = null;
            }
            return customerResult;
        }
        #endregion

        #region 获取商品代码及名称的dataTable
        public DataTable GetGoodsTb()
        {
            DataTable dt = new DataTable();
            // Same query as GetTCodeGoods, but returns the first DataTable itself with no null
            // mapping. An empty goods table comes back as a table with zero rows. The DataTable
            // created above is replaced by the query's table.
            string sql = "select GID, GOODCODE, GOODNAME, DESCRIP from code_goods order by GOODCODE";
            DataSet goodsResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            dt = goodsResult.Tables[0];
            return dt;
        }
        #endregion

        #region 描述
        public string GetDESCRIP(string strName)
        {
            string strCORPID;
            // Returns DESCRIP for the goods code strName, or "" when the code is unknown. The
            // ORDER BY only matters when several goods share the code; the first row after sorting
            // wins.
            string sql = "select DESCRIP from code_goods where GOODCODE='" + strName + "' order by GOODCODE";
            DataSet CORPIDResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            if (CORPIDResult.Tables[0].Rows.Count > 0)
            {
                strCORPID = CORPIDResult.Tables[0].Rows[0]["DESCRIP"].ToString();
            }
            else
            {
                strCORPID = "";
            }
            return strCORPID;
        }
        public string GetTCodeGoodsDESCRIP(string strID)
        {
            string strCORPID;
            // Same lookup as GetDESCRIP without the ORDER BY, so with duplicate codes the row
            // chosen follows the database's own order.
            string sql = "select DESCRIP from code_goods where GOODCODE='" + strID + "'";
            DataSet CORPIDResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            if (CORPIDResult.Tables[0].Rows.Count > 0)
            {
                strCORPID = CORPIDResult.Tables[0].Rows[0]["DESCRIP"].ToString();
            }
            else
            {
                strCORPID = "";
            }
            return strCORPID;
        }
        #endregion 描述

        #region 海运出口运输过程数据访问
        /// <summary>
        /// 海运出口运输过程取最新的
        /// </summary>
        public DataSet GetTopSeaeMidway(string strBSNO)
        {
            // Returns every transit leg of booking strBSNO, in no set order.
            string sql = "select * from op_seae_midway where BSNO='" + strBSNO + "'";
            DataSet topSeaeMidwayResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (topSeaeMidwayResult.Tables[0].Rows.Count <= 0)
                {
                    // Fallback when the booking has no legs: one placeholder row in which every
                    // column holds the same literal text, so a grid bound to the result always
                    // shows a row. Because it selects top 1 from op_seae_midway itself, it yields
                    // no row at all when that table is completely empty.
                    sql = "select top 1 MID='无数据',BSNO='无数据',MIDNUM='无数据',VESSEL_VOYNO='无数据',TRANTYPE='无数据',PORTLOAD='无数据',ETD='无数据',ETA='无数据',PORTDISCHAGE='无数据' from op_seae_midway";
                    topSeaeMidwayResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
                }
            }
            catch
            {
                // The same placeholder query also runs when reading the first result throws, for
                // example when the DataSet came back null.
                sql = "select top 1 MID='无数据',BSNO='无数据',MIDNUM='无数据',VESSEL_VOYNO='无数据',TRANTYPE='无数据',PORTLOAD='无数据',ETD='无数据',ETA='无数据',PORTDISCHAGE='无数据' from op_seae_midway";
                topSeaeMidwayResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            }
            return topSeaeMidwayResult;
        }
        /// <summary>
        /// 海运出口运输过程删除
        /// </summary>
        public string GetTopSeaeMidwayDel(string MID, string strUserID)
        {
            string strError;
            // Deletes one leg by MID. Returns "" when SqlHelper reports success, or a fixed
            // message otherwise. No other table is touched.
            string sql = "delete from op_seae_midway where MID='" + MID + "'";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);
            strError = "";
            if (!sqlResult)
            {
                strError = "运输过程信息删除op_seae_midway操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 海运出口运输过程修改
        /// </summary>
        public string GetTopSeaeMidwayUp(string MID, string MIDNUM, string TRANTYPE, string VESSEL_VOYNO, string ETD, string PORTDISCHAGE, string strUserID)
        {
            string strError;
            // Updates the editable columns of one leg, matched by MID. ETD is written as the text
            // given, with no NULL conversion for a blank value, so a blank ETD is stored as an
            // empty string or converted by the column type.
            string sql = "update op_seae_midway set MIDNUM='" + MIDNUM + "',TRANTYPE='" + TRANTYPE + "',VESSEL_VOYNO='" + VESSEL_VOYNO + "',ETD='" + ETD + "',PORTDISCHAGE='" + PORTDISCHAGE + "' where MID='" + MID + "'";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);
            strError = "";
            if (!sqlResult)
            {
                strError = "运输过程信息更新op_seae_midway操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 海运出口运输过程添加
        /// </summary>
        public string GetTopSeaeMidwayInsert(string strBSNO, string MIDNUM, string TRANTYPE, string VESSEL_VOYNO, string ETD, string PORTDISCHAGE, string strUserID)
        {
            string strError;
            // Adds a leg to booking strBSNO. MID is not listed, so it takes the column's default.
            // ETD is written as plain quoted text, as in the update.
            string sql = "insert into op_seae_midway(BSNO,MIDNUM,TRANTYPE,[VESSEL_VOYNO],ETD,PORTDISCHAGE) values('" + strBSNO + "','" + MIDNUM + "','" + TRANTYPE + "','" + VESSEL_VOYNO + "','" + ETD + "','" + PORTDISCHAGE + "')";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);
            strError = "";
            if (!sqlResult)
            {
                strError = "运输过程信息插入op_seae_midway操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        #endregion 海运出口运输过程数据访问

        #region 封柜封号集装箱信息 

        /// <summary>
        /// 修改
        /// </summary>
        public string GetCTNCODEUp(string strBSNO, string strUserID, string strCTNID, string hdcomboCTNCODE, int inum, string hdcomboCTNCODEold, string snumold)
        {
            // Moves a container line from its old code and quantity to a new one in three separate
            // statements, with no transaction. First it subtracts the old count and TEU from the
            // booking's op_seae counters, then it adds the new ones, then it rewrites the op_ctn
            // row CTN_ID. Each step returns its own message on failure, and earlier steps stay
            // applied.
            string strError = "";
            string sqlText = "";
            string billSqlText = "";
            // snumold is the old quantity as text. It must parse as an integer, or int.Parse
            // throws before any statement is run.
            int i01 = int.Parse(snumold);
            string strCORPID = GetCORPID(strUserID);
            // code_ctn_disp is read as a single row whose columns 1 to 10 hold the container codes
            // tracked in op_seae.CNTR1 to CNTR10. An empty table, or a failed read, is treated as
            // missing, and then every count goes to OTCNTR.
            string sql = "select * from code_ctn_disp";
            DataSet CTNDISPResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (CTNDISPResult.Tables[0].Rows.Count <= 0)
                {
                    CTNDISPResult = null;
                }
            }
            catch
            {
                CTNDISPResult = null;
            }
            int i02 = 0;
            int i03 = 0;
            // ctnSize and ctnType default to the whole trimmed code and are split only when the
            // two-character size prefix parses. A code such as "20GP" gives size 20 and type GP.
            string ctnSize = hdcomboCTNCODE.Trim();
            string ctnType = hdcomboCTNCODE.Trim();
            try
            {
                // TEU rule shared by every container method: a size below 40 counts one TEU per
                // container, and 40 or above counts two. Example: inum 3 of 40HQ gives i02 = 6,
                // while 3 of 20GP gives 3. If the code is shorter than four characters or does not
                // start with two digits, the exception is swallowed, and whatever was not yet
                // assigned keeps its default.
                if (int.Parse(hdcomboCTNCODE.Trim().Substring(0, 2)) < 40)
                {
                    i02 = inum;
                    ctnSize = hdcomboCTNCODE.Trim().Substring(0, 2);
                    ctnType = hdcomboCTNCODE.Trim().Substring(2, 2);
                }
                else
                {
                    i02 = 2 * inum;
                    ctnSize = hdcomboCTNCODE.Trim().Substring(0, 2);
                    ctnType = hdcomboCTNCODE.Trim().Substring(2, 2);
                }
                // The old TEU (i03) uses the old code's size. Changing 20GP×2 to 40HQ×2 therefore
                // subtracts 2 TEU and adds 4, a net change of 2.
                if (int.Parse(hdcomboCTNCODEold.Trim().Substring(0, 2)) < 40)
                {
                    i03 = i01;
                }
                else
                {
                    i03 = 2 * i01;
                }
            }
            catch (Exception) { }
            if (CTNDISPResult == null)
            {
                sqlText = "update op_seae set OTCNTR=OTCNTR-" + i01 + ",TEU=TEU-" + i03 + " where BSNO='" + strBSNO + "'";
                billSqlText = "update op_seae set OTCNTR=OTCNTR+" + inum + ",TEU=TEU+" + i02 + " where BSNO='" + strBSNO + "'";
            }
            else
            {
                int a = 0;
                // The loop compares column ordinals 1 to 10 and skips column 0, so the column
                // order of code_ctn_disp decides which CNTRn column receives each code. a is the
                // matched ordinal and stays 0 when the old code is not listed.
                for (int i = 1; i < 11; i++)
                {
                    if (CTNDISPResult.Tables[0].Rows[0][i].ToString().Trim().Equals(hdcomboCTNCODEold.Trim()))
                    {
                        sqlText = "update op_seae set CNTR" + i + "=CNTR" + i + "-" + i01 + ",TEU=TEU-" + i03 + " where BSNO='" + strBSNO + "'";
                        a = i;
                        break;
                    }
                }
                int j = 0;
                // Same search for the new code. j is its ordinal, so old and new codes may land on
                // different CNTRn columns, or on the same one when only the quantity changed.
                for (int i = 1; i < 11; i++)
                {
                    if (CTNDISPResult.Tables[0].Rows[0][i].ToString().Trim().Equals(hdcomboCTNCODE.Trim()))
                    {
                        billSqlText = "update op_seae set CNTR" + i + "=CNTR" + i + "+" + inum + ",TEU=TEU+" + i02 + " where BSNO='" + strBSNO + "'";
                        j = i;
                        break;
                    }
                }
                // A code absent from code_ctn_disp falls back to OTCNTR. This is decided
                // separately for the old and the new side, so a move between a listed code and an
                // unlisted one shifts counts between CNTRn and OTCNTR.
                if (a == 0)
                {
                    sqlText = "update op_seae set OTCNTR=OTCNTR-" + i01 + ",TEU=TEU-" + i03 + " where BSNO='" + strBSNO + "'";
                }
                if (j == 0)
                {
                    billSqlText = "update op_seae set OTCNTR=OTCNTR+" + inum + ",TEU=TEU+" + i02 + " where BSNO='" + strBSNO + "'";
                }
            }

            // The subtraction runs before the addition. If the addition then fails, the booking
            // keeps the reduced counters, and the op_ctn row still shows the old code.
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            if (!sqlResult)
            {
                strError = "集装箱信息更新减op_seae操作出错！";
                return strError;
            }
            else
            {

                sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, billSqlText);
                if (!sqlResult)
                {
                    strError = "集装箱信息更新增op_seae操作出错！";
                    return strError;
                }
                else
                {
                    // The container line takes the new size and type from the split above. CTNNUM
                    // and PKGS are both set to inum, TEU to i02, and CTNALL to the full trimmed
                    // code.
                    sqlText = "update op_ctn set SIZE='" + ctnSize.Trim() + "',CTN='" + ctnType.Trim() + "',CTNNUM=" + inum + ",TEU=" + i02 + ",CTNALL='" + hdcomboCTNCODE.Trim() + "',PKGS=" + inum + " where CTN_ID='" + strCTNID + "'";
                    sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
                    if (!sqlResult)
                    {
                        strError = "集装箱信息更新op_ctn操作出错！";
                        return strError;
                    }
                    else
                    {
                        return strError;
                    }
                }
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        public string GetCTNCODEDel(string strBSNO, string strUserID, string strCTNID, string hdcomboCTNCODE, int inum)
        {
            // Reverses one container line. It subtracts inum and its TEU from the matching CNTRn
            // column (or OTCNTR) of op_seae for strBSNO, then deletes the op_ctn row CTN_ID. The
            // delete runs only after the counter update succeeded, so a failed update leaves both
            // tables as they were.
            string strError = "";
            string strCORPID = GetCORPID(strUserID);
            string sqlText = "";
            string sql = "select * from code_ctn_disp";
            DataSet CTNDISPResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (CTNDISPResult.Tables[0].Rows.Count <= 0)
                {
                    CTNDISPResult = null;
                }
            }
            catch
            {
                CTNDISPResult = null;
            }
            int i03 = 0;
            try
            {
                // TEU rule as in GetCTNCODEUp. A code that fails to parse leaves i03 at 0, so the
                // count is subtracted but TEU is left unchanged.
                if (int.Parse(hdcomboCTNCODE.Trim().Substring(0, 2)) < 40)
                {
                    i03 = inum;
                }
                else
                {
                    i03 = 2 * inum;
                }
            }
            catch (Exception) { }
            if (CTNDISPResult == null)
            {
                sqlText = "update op_seae set OTCNTR=OTCNTR-" + inum + ",TEU=TEU-" + i03 + " where BSNO='" + strBSNO + "'";
            }
            else
            {
                int a = 0;
                // The deleted code is matched against columns 1 to 10 of code_ctn_disp; the first
                // matching ordinal names the CNTRn column to reduce.
                for (int i = 1; i < 11; i++)
                {
                    if (CTNDISPResult.Tables[0].Rows[0][i].ToString().Trim().Equals(hdcomboCTNCODE.Trim()))
                    {
                        sqlText = "update op_seae set CNTR" + i + "=CNTR" + i + "-" + inum + ",TEU=TEU-" + i03 + " where BSNO='" + strBSNO + "'";
                        a = i;
                        break;
                    }
                }
                if (a == 0)
                {
                    sqlText = "update op_seae set OTCNTR=OTCNTR-" + inum + ",TEU=TEU-" + i03 + " where BSNO='" + strBSNO + "'";
                }
            }
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            if (!sqlResult)
            {
                strError = "集装箱信息删除op_seae操作出错！";
                return strError;
            }
            else
            {
                // Removes the container line only after the booking's counters have been reduced.
                sqlText = "delete from op_ctn where CTN_ID='" + strCTNID + "'";
                sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
                if (!sqlResult)
                {
                    strError = "集装箱信息删除op_ctn操作出错！";
                    return strError;
                }
                else
                {
                    return strError;
                }
            }
        }
        /// <summary>
        /// 添加
        /// </summary>
        public string GetCTNCODEInsert(string bstype, string strBSNO, string strUserID, string hdcomboCTNCODE, int inum, string strCTNID, string strREMARK, string strCNTRNO, string strSEALNO, string strPKGS, string strKGS, string strCBM)
        {
            // Adds a container quantity to the counters of the table named by bstype, then saves
            // the op_ctn line. bstype is inserted as a table name, for example op_seae. If CTN_ID
            // already exists in op_ctn, that row is updated with every field; otherwise a new row
            // is inserted.
            string strError = "";
            int i03 = 0;
            string ctnSize = hdcomboCTNCODE.Trim();
            string ctnType = hdcomboCTNCODE.Trim();
            try
            {
                if (int.Parse(hdcomboCTNCODE.Trim().Substring(0, 2)) < 40)
                {
                    i03 = inum;
                    ctnSize = hdcomboCTNCODE.Trim().Substring(0, 2);
                    ctnType = hdcomboCTNCODE.Trim().Substring(2, 2);
                }
                else
                {
                    i03 = 2 * inum;
                    ctnSize = hdcomboCTNCODE.Trim().Substring(0, 2);
                    ctnType = hdcomboCTNCODE.Trim().Substring(2, 2);
                }
            }
            catch (Exception) { }

            // Counter mapping and TEU follow the same rules as GetCTNCODEUp, except that the
            // target table comes from bstype instead of being fixed to op_seae.
            string strCORPID = GetCORPID(strUserID);
            string sqlText = "";
            string sql = "select * from code_ctn_disp";
            DataSet CTNDISPResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (CTNDISPResult.Tables[0].Rows.Count <= 0)
                {
                    CTNDISPResult = null;
                }
            }
            catch
            {
                CTNDISPResult = null;
            }
            if (CTNDISPResult == null)
            {
                // With no code table, the whole quantity goes to OTCNTR, and TEU grows by the
                // computed i03.
                sqlText = "update " + bstype + " set OTCNTR=OTCNTR+" + inum + ",TEU=TEU+" + i03 + " where BSNO='" + strBSNO + "'";
            }
            else
            {
                int a = 0;
                for (int i = 1; i < 11; i++)
                {
                    if (CTNDISPResult.Tables[0].Rows[0][i].ToString().Trim().Equals(hdcomboCTNCODE.Trim()))
                    {
                        sqlText = "update " + bstype + " set CNTR" + i + "=CNTR" + i + "+" + inum + ",TEU=TEU+" + i03 + " where BSNO='" + strBSNO + "'";
                        a = i;
                        break;
                    }
                }
                if (a == 0)
                {
                    sqlText = "update " + bstype + " set OTCNTR=OTCNTR+" + inum + ",TEU=TEU+" + i03 + " where BSNO='" + strBSNO + "'";
                }
            }
            // The counter update runs first. If it fails, no op_ctn row is written, so the
            // counters and the lines stay consistent with each other.
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            if (!sqlResult)
            {
                strError = "集装箱信息更新op_seae操作出错！";
                return strError;
            }
            else
            {
                // Re-reads op_ctn by CTN_ID to choose between update and insert. CTNDISPResult is
                // reused for this lookup and no longer holds the code table.
                sql = "select * from op_ctn where CTN_ID = '" + strCTNID + "'";
                CTNDISPResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
                try
                {
                    if (CTNDISPResult.Tables[0].Rows.Count <= 0)
                    {
                        CTNDISPResult = null;
                    }
                }
                catch
                {
                    CTNDISPResult = null;
                }
                if (CTNDISPResult != null)
                {
                    // Update branch. strPKGS is placed unquoted, so it must be numeric text; KGS
                    // and CBM are quoted here. In both inserts below, strPKGS, strKGS and strCBM
                    // all go in unquoted, so they must be numeric text there.
                    sqlText = "update op_ctn set BSNO='" + strBSNO + "',[SIZE]='" + ctnSize + "',CTN='" + ctnType + "',CTNNUM=" + inum + ",TEU=" + i03 + ",CTNALL='" + hdcomboCTNCODE.Trim() + "',REMARK='" + strREMARK + "', CNTRNO='" + strCNTRNO + "', SEALNO='" + strSEALNO + "',PKGS=" + strPKGS + ", KGS='" + strKGS + "', CBM='" + strCBM + "' where CTN_ID='" + strCTNID + "'";
                }
                else
                {
                    // A blank strCTNID leaves CTN_ID out of the column list, so the column's
                    // default supplies it. A non-blank one is written exactly as given.
                    if (strCTNID.Trim().Equals(""))
                    {
                        sqlText = "insert into op_ctn(BSNO,[SIZE],CTN,CTNNUM,TEU,CTNALL,REMARK,CNTRNO,SEALNO,PKGS,KGS,CBM) values('" + strBSNO + "','" + ctnSize + "','" + ctnType + "'," + inum + "," + i03 + ",'" + hdcomboCTNCODE.Trim() + "','" + strREMARK + "','" + strCNTRNO + "','" + strSEALNO + "'," + strPKGS + "," + strKGS + ", " + strCBM + ")";
                    }
                    else
                    {
                        sqlText = "insert into op_ctn(CTN_ID,BSNO,[SIZE],CTN,CTNNUM,TEU,CTNALL,REMARK,CNTRNO,SEALNO,PKGS,KGS,CBM) values('" + strCTNID + "','" + strBSNO + "','" + ctnSize + "','" + ctnType + "'," + inum + "," + i03 + ",'" + hdcomboCTNCODE.Trim() + "','" + strREMARK + "','" + strCNTRNO + "','" + strSEALNO + "'," + strPKGS + "," + strKGS + ", " + strCBM + ")";
                    }
                }
                sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
                if (!sqlResult)
                {
                    strError = "集装箱信息插入op_ctn操作出错！";
                    return strError;
                }
                else
                {
                    return strError;
                }
            }
        }
        /// <summary>
        /// 载入报关原始信息设置对应封柜封号
        /// </summary>
        public string setEDICTN(string strBSNO, string strUserID, string hdcomboCTNCODE, int inum, string strCTNID, string strREMARK, string strCNTRNO, string strSEALNO)
        {
            // Adds a container quantity to the op_seae counters only. It uses the same
            // code_ctn_disp mapping and TEU rule as GetCTNCODEInsert, but with the table fixed to
            // op_seae, and writes no op_ctn row.
            string strError = "";
            int i03 = 0;
            try
            {
                if (int.Parse(hdcomboCTNCODE.Trim().Substring(0, 2)) < 40)
                {
                    i03 = inum;
                }
                else
                {
                    i03 = 2 * inum;
                }
            }
            catch (Exception) { }

            string strCORPID = GetCORPID(strUserID);
            string sqlText = "";
            string sql = "select * from code_ctn_disp";
            DataSet CTNDISPResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (CTNDISPResult.Tables[0].Rows.Count <= 0)
                {
                    CTNDISPResult = null;
                }
            }
            catch
            {
                CTNDISPResult = null;
            }
            if (CTNDISPResult == null)
            {
                // Without a code table, the whole quantity goes to OTCNTR, with TEU following the
                // size prefix.
                sqlText = "update op_seae set OTCNTR=OTCNTR+" + inum + ",TEU=TEU+" + i03 + " where BSNO='" + strBSNO + "'";
            }
            else
            {
                int a = 0;
                for (int i = 1; i < 11; i++)
                {
                    if (CTNDISPResult.Tables[0].Rows[0][i].ToString().Trim().Equals(hdcomboCTNCODE.Trim()))
                    {
                        sqlText = "update op_seae set CNTR" + i + "=CNTR" + i + "+" + inum + ",TEU=TEU+" + i03 + " where BSNO='" + strBSNO + "'";
                        a = i;
                        break;
                    }
                }
                if (a == 0)
                {
                    sqlText = "update op_seae set OTCNTR=OTCNTR+" + inum + ",TEU=TEU+" + i03 + " where BSNO='" + strBSNO + "'";
                }
            }
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            if (!sqlResult)
            {
                strError = "集装箱信息更新op_seae操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 清空重新输入封柜封号
        /// </summary>
        public int setQQCTCTNDEL(string strBSNO)
        {
            // Clears a booking's container data inside one transaction. First, all ten CNTRn
            // counters, OTCNTR, TEU and the two summary texts on op_seae are reset. Then every
            // op_ctn row of the booking is deleted. ich records the step in progress (-3 reset, -4
            // delete) and becomes 1 after the commit.
            int ich = 0;
            string newcommand = "";
            using (SqlTransaction Sqltrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //报关封柜号
                    newcommand = "update op_seae set CNTR1=0,CNTR2=0,CNTR3=0,CNTR4=0,CNTR5=0,CNTR6=0,CNTR7=0,CNTR8=0,CNTR9=0,CNTR10=0,OTCNTR=0,TEU=0,CNTRTOTAL='',CNTRSEALNO='' where BSNO='" + strBSNO + "'";
                    ich = -3;
                    SqlHelper.ExecuteNonQuery(Sqltrans, CommandType.Text, newcommand);
                    //封柜封号集装箱信息
                    newcommand = "delete from op_ctn where BSNO='" + strBSNO + "'";
                    ich = -4;
                    SqlHelper.ExecuteNonQuery(Sqltrans, CommandType.Text, newcommand);

                    // Both statements commit together, so the counters are never left at zero
                    // while op_ctn rows remain.
                    Sqltrans.Commit();
                    ich = 1;
                }
                catch (Exception except)
                {
                    // On any exception the transaction is rolled back and the exception is
                    // rethrown. Callers therefore receive 1 or an exception, never a negative
                    // code.
                    ich = -1;
                    Sqltrans.Rollback();
                    ich = -2;
                    throw except;
                }
                finally
                {
                    // The finally calls SqlHelper.CloseConnection whether the steps succeeded or
                    // not, after the commit or the rollback.
                    SqlHelper.CloseConnection();
                }
            }
            return ich;
        }
        /// <summary>
        /// 载入报关原始信息单行集装箱信息
        /// </summary>
        public int setQQCTCTN(string strBSNO, string strUserID, string strSIZE, string strCTN, int strCTNNUM, string strCNTRNO, string strSEALNO)
        {
            // Imports one container line inside a transaction. It inserts the op_ctn row, adds the
            // count and TEU to the booking's CNTRn or OTCNTR counter, then appends to CNTRTOTAL
            // and CNTRSEALNO. Returns 1 after the commit, or -2 after a rollback. Unlike
            // setQQCTCTNDEL, the exception is not rethrown.
            int ich = 0;
            string newcommand = "";
            int inum = strCTNNUM;
            using (SqlTransaction Sqltrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //封柜封号集装箱信息
                    int i03 = 0;
                    try
                    {
                        // strSIZE is expected to begin with the two-digit size. A value that does
                        // not parse leaves i03 at 0 while the count is still added.
                        if (int.Parse(strSIZE.Trim().Substring(0, 2)) < 40)
                        {
                            i03 = inum;
                        }
                        else
                        {
                            i03 = 2 * inum;
                        }
                    }
                    catch (Exception) { }
                    // CTNNUM is written as 1 and PKGS as strCTNNUM, while the counters below add
                    // strCTNNUM. CTNALL joins size and type, so 40 and HQ give 40HQ, which is also
                    // the text matched against code_ctn_disp.
                    newcommand = "insert into op_ctn(BSNO,[SIZE],CTN,CTNNUM,TEU,CTNALL,REMARK,CNTRNO,SEALNO,PKGS) values('" + strBSNO + "','" + strSIZE.Trim() + "','" + strCTN.Trim() + "'," + 1 + "," + i03 + ",'" + strSIZE.Trim() + strCTN.Trim() + "','','" + strCNTRNO + "','" + strSEALNO + "'," + strCTNNUM + ")";
                    ich = -6;
                    SqlHelper.ExecuteNonQuery(Sqltrans, CommandType.Text, newcommand);

                    //报关封柜号
                    string strCORPID = GetCORPID(strUserID);
                    // The code table, like GetCORPID above, is read through its own connection
                    // outside the transaction. Only the statements passed to ExecuteNonQuery with
                    // Sqltrans belong to it.
                    newcommand = "select * from code_ctn_disp";
                    DataSet CTNDISPResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, newcommand);
                    try
                    {
                        if (CTNDISPResult.Tables[0].Rows.Count <= 0)
                        {
                            CTNDISPResult = null;
                        }
                    }
                    catch
                    {
                        CTNDISPResult = null;
                    }
                    if (CTNDISPResult == null)
                    {
                        newcommand = "update op_seae set OTCNTR=OTCNTR+" + inum + ",TEU=TEU+" + i03 + " where BSNO='" + strBSNO + "'";
                    }
                    else
                    {
                        int a = 0;
                        for (int i = 1; i < 11; i++)
                        {
                            // The code compared here is size plus type, so the columns of
                            // code_ctn_disp must hold codes in that joined form, for example 20GP.
                            if (CTNDISPResult.Tables[0].Rows[0][i].ToString().Trim().Equals(strSIZE.Trim() + strCTN.Trim()))
                            {
                                newcommand = "update op_seae set CNTR" + i + "=CNTR" + i + "+" + inum + ",TEU=TEU+" + i03 + " where BSNO='" + strBSNO + "'";
                                a = i;
                                break;
                            }
                        }
                        if (a == 0)
                        {
                            newcommand = "update op_seae set OTCNTR=OTCNTR+" + inum + ",TEU=TEU+" + i03 + " where BSNO='" + strBSNO + "'";
                        }
                    }
                    ich = -5;
                    SqlHelper.ExecuteNonQuery(Sqltrans, CommandType.Text, newcommand);

                    // Builds the summary fragments. CNTRTOTAL gets code, '*', count and " / ", for
                    // example "40HQ*2 / ". CNTRSEALNO gets container number, seal number and code
                    // separated by slashes, ending in a line break.
                    string strCNTRTOTAL = strSIZE.Trim() + strCTN.Trim() + "*" + strCTNNUM.ToString().Trim() + " / ";
                    string strCNTRSEALNO = strCNTRNO.Trim() + "/" + strSEALNO.Trim() + "/" + strSIZE.Trim() + strCTN.Trim() + "\r\n";
                    // The fragments are concatenated in SQL onto the stored values. Repeated
                    // single-row imports therefore build both texts line by line, starting from
                    // the '' left by setQQCTCTNDEL.
                    newcommand = "update op_seae set CNTRTOTAL=CNTRTOTAL+'" + strCNTRTOTAL + "',CNTRSEALNO=CNTRSEALNO+'" + strCNTRSEALNO + "' where BSNO='" + strBSNO.Trim() + "'";
                    ich = -6;
                    SqlHelper.ExecuteNonQuery(Sqltrans, CommandType.Text, newcommand);
                    Sqltrans.Commit();
                    ich = 1;
                }
                catch (Exception)
                {
                    ich = -1;
                    Sqltrans.Rollback();
                    ich = -2;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return ich;
        }
        /// <summary>
        /// 载入报关原始信息多条集装箱信息
        /// </summary>
        public string setQQCTCTN(string strBSNO, string strUserID, DataTable dtINFO)
        {
            // Replaces all container data of a booking from dtINFO in one transaction. It deletes
            // the op_ctn rows and resets the op_seae counters and summaries, then inserts each row
            // and raises the matching counter, and finally writes the assembled CNTRTOTAL and
            // CNTRSEALNO. Returns "" after the commit, or an import error message after a
            // rollback. ich only records the step and is not returned.
            int ich = 0;
            string newcommand = "";
            string strError = "";
            string strCNTRTOTAL = "";
            string strCNTRSEALNO = "";
            using (SqlTransaction Sqltrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //报关封柜号
                    newcommand = "delete from op_ctn where BSNO='" + strBSNO + "'";
                    ich = -3;
                    // The old lines are removed and the counters zeroed inside the same
                    // transaction as the inserts, so a failed import leaves the previous container
                    // data intact.
                    SqlHelper.ExecuteNonQuery(Sqltrans, CommandType.Text, newcommand);
                    newcommand = "update op_seae set CNTR1=0,CNTR2=0,CNTR3=0,CNTR4=0,CNTR5=0,CNTR6=0,CNTR7=0,CNTR8=0,CNTR9=0,CNTR10=0,OTCNTR=0,TEU=0,CNTRTOTAL='',CNTRSEALNO='' where BSNO='" + strBSNO + "'";
                    ich = -4;
                    SqlHelper.ExecuteNonQuery(Sqltrans, CommandType.Text, newcommand);

                    string strCORPID = GetCORPID(strUserID);
                    newcommand = "select * from code_ctn_disp";
                    // GetAllSQL returns null when code_ctn_disp is empty, and that sends every row
                    // below to OTCNTR. This read runs outside the transaction.
                    DataSet CTNDISPResult = GetAllSQL(newcommand);
                    // dtINFO must have every column read by name below. The count, TEU and pieces
                    // columns must parse as int, and the weight, measure and tare columns as
                    // decimal; otherwise the whole import rolls back.
                    for (int i = 0; i < dtINFO.Rows.Count; i++)
                    {
                        //封柜封号集装箱信息
                        newcommand = "insert into op_ctn(BSNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT) values('" + strBSNO + "','','" + dtINFO.Rows[i]["尺寸"].ToString().Trim() + "','" + dtINFO.Rows[i]["箱型"].ToString().Trim() + "'," + int.Parse(dtINFO.Rows[i]["箱量"].ToString().Trim()) + "," + int.Parse(dtINFO.Rows[i]["TEU"].ToString().Trim()) + ",'" + dtINFO.Rows[i]["表现形式"].ToString().Trim() + "','" + dtINFO.Rows[i]["箱号"].ToString().Trim() + "','" + dtINFO.Rows[i]["封号"].ToString().Trim() + "'," + int.Parse(dtINFO.Rows[i]["件数"].ToString().Trim()) + "," + decimal.Parse(dtINFO.Rows[i]["货重"].ToString().Trim()) + "," + decimal.Parse(dtINFO.Rows[i]["尺码"].ToString().Trim()) + ",'','" + dtINFO.Rows[i]["包装类型"].ToString().Trim() + "'," + decimal.Parse(dtINFO.Rows[i]["箱皮重"].ToString().Trim()) + ")";
                        ich = -5;
                        SqlHelper.ExecuteNonQuery(Sqltrans, CommandType.Text, newcommand);
                        // Each row appends "code*count / " to the total and "container/seal/code"
                        // plus a line break to the seal list. The texts are kept in memory and
                        // written once after the loop.
                        strCNTRTOTAL = strCNTRTOTAL + dtINFO.Rows[i]["表现形式"].ToString().Trim() + "*" + dtINFO.Rows[i]["箱量"].ToString().Trim() + " / ";
                        strCNTRSEALNO = strCNTRSEALNO + dtINFO.Rows[i]["箱号"].ToString().Trim() + "/" + dtINFO.Rows[i]["封号"].ToString().Trim() + "/" + dtINFO.Rows[i]["表现形式"].ToString().Trim() + "\r\n";

                        //报关封柜号
                        if (CTNDISPResult == null)
                        {
                            newcommand = "update op_seae set OTCNTR=OTCNTR+" + int.Parse(dtINFO.Rows[i]["箱量"].ToString().Trim()) + ",TEU=TEU+" + int.Parse(dtINFO.Rows[i]["TEU"].ToString().Trim()) + " where BSNO='" + strBSNO + "'";
                        }
                        else
                        {
                            int a = 0;
                            for (int n = 1; n < 11; n++)
                            {
                                // The row's display-form column is compared with code_ctn_disp
                                // columns 1 to 10, so the import file must use the same code
                                // spelling as that table.
                                if (CTNDISPResult.Tables[0].Rows[0][n].ToString().Trim().Equals(dtINFO.Rows[i]["表现形式"].ToString().Trim()))
                                {
                                    // TEU here comes from the row's own TEU column rather than
                                    // from the size-prefix rule used by the single-row import.
                                    newcommand = "update op_seae set CNTR" + n + "=CNTR" + n + "+" + int.Parse(dtINFO.Rows[i]["箱量"].ToString().Trim()) + ",TEU=TEU+" + int.Parse(dtINFO.Rows[i]["TEU"].ToString().Trim()) + " where BSNO='" + strBSNO + "'";
                                    a = n;
                                    break;
                                }
                            }
                            if (a == 0)
                            {
                                newcommand = "update op_seae set OTCNTR=OTCNTR+" + int.Parse(dtINFO.Rows[i]["箱量"].ToString().Trim()) + ",TEU=TEU+" + int.Parse(dtINFO.Rows[i]["TEU"].ToString().Trim()) + " where BSNO='" + strBSNO + "'";
                            }
                        }
                        ich = -6;
                        SqlHelper.ExecuteNonQuery(Sqltrans, CommandType.Text, newcommand);
                    }
                    // Trim removes the trailing space and Substring drops the final '/', turning
                    // "20GP*1 / 40HQ*2 / " into "20GP*1 / 40HQ*2 " before the second Trim in the
                    // statement. With no rows in dtINFO the text is empty, Substring gets a
                    // negative length, and the import rolls back and returns the error message.
                    strCNTRTOTAL = strCNTRTOTAL.Trim().Substring(0, strCNTRTOTAL.Trim().Length - 1);
                    newcommand = "update op_seae set CNTRTOTAL='" + strCNTRTOTAL.Trim() + "',CNTRSEALNO='" + strCNTRSEALNO.Trim() + "' where BSNO='" + strBSNO.Trim() + "'";
                    ich = -7;
                    SqlHelper.ExecuteNonQuery(Sqltrans, CommandType.Text, newcommand);
                    Sqltrans.Commit();
                    ich = 1;
                }
                catch (Exception)
                {
                    // Any parse or SQL failure in the loop lands here. The delete, reset and
                    // inserts are all undone together, and the caller receives the import error
                    // text.
                    ich = -1;
                    Sqltrans.Rollback();
                    ich = -2;
                    strError = "集装箱箱号封号导入出错！";
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return strError;
        }
        #endregion 封柜封号集装箱信息 

        #region 取集装箱代码数据访问
        public DataSet GetTCodeCtn()
        {
            // Returns all container codes ordered by CTN, or null when code_ctn is empty.
            string sql = "select * from code_ctn order by CTN";
            DataSet customerResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (customerResult.Tables[0].Rows.Count <= 0)
                {
                    customerResult = null;
                }
            }
            catch
            {
                customerResult = null;
            }
            return customerResult;
        }
        #endregion 取集装箱代码数据访问

        #region 海运出口订舱明细删除
        /// <summary>
        /// 海运出口订舱明细删除
        /// </summary>
        public string GetSeaExportInfoDel(string strBSNO, bool strBSSTATUS, string strUserID)
        {
            // Deletes an export booking only after three guards pass. A locked booking
            // (strBSSTATUS true) is refused. A booking with any ch_fee row is refused. A master
            // with split bills (op_seae rows whose MASTERNO is this BSNO, with a different BSNO
            // and the split BLTYPE literal) is refused. Each refusal returns its message without
            // writing.
            string strError = "";
            if (strBSSTATUS)
            {
                strError = "当前业务为锁定状态，不允许删除此业务！";
                return strError;
            }
            else
            {
                string sql = "select * from ch_fee where BSNO='" + strBSNO + "'";
                DataSet topSeaeMidwayResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
                try
                {
                    if (topSeaeMidwayResult.Tables[0].Rows.Count > 0)
                    {
                        strError = "当前业务有其相关的费用信息，请先删除！";
                        return strError;
                    }
                }
                catch
                {
                    topSeaeMidwayResult = null;
                }

                // A split bill points back to its master through MASTERNO. Excluding
                // BSNO<>MASTERNO keeps the master's own row from counting as a child.
                sql = "select * from op_seae where MASTERNO='" + strBSNO + "' and BSNO<>MASTERNO and BLTYPE='拼箱分票'";
                topSeaeMidwayResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
                try
                {
                    if (topSeaeMidwayResult.Tables[0].Rows.Count > 0)
                    {
                        strError = "当前业务有其相关的拼箱分票信息，请先删除！";
                        return strError;
                    }
                }
                catch
                {
                    topSeaeMidwayResult = null;
                }

                // op_seae is deleted first, and op_ctn only after that succeeds. The op_ctn
                // outcome does not change the "" returned, and the two deletes are not in one
                // transaction.
                sql = "delete from op_seae where BSNO='" + strBSNO + "'";
                bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);
                if (!sqlResult)
                {
                    strError = "删除一票货op_seae操作出错！";
                    return strError;
                }
                else
                {
                    sql = "delete from op_ctn where BSNO='" + strBSNO + "'";
                    sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);
                    return strError;
                }
            }
        }
        /// <summary>
        /// 海运进口订舱明细删除
        /// </summary>
        public string GetSeaImportInfoDel(string strBSNO, bool strBSSTATUS, string strUserID)
        {
            // Same guards and order as GetSeaExportInfoDel, but the booking and its split bills
            // are looked up in, and deleted from, op_zenmerio. Container rows are still removed
            // from op_ctn by BSNO.
            string strError = "";
            if (strBSSTATUS)
            {
                strError = "当前业务为锁定状态，不允许删除此业务！";
                return strError;
            }
            else
            {
                string sql = "select * from ch_fee where BSNO='" + strBSNO + "'";
                DataSet topSeaeMidwayResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
                try
                {
                    if (topSeaeMidwayResult.Tables[0].Rows.Count > 0)
                    {
                        strError = "当前业务有其相关的费用信息，请先删除！";
                        return strError;
                    }
                }
                catch
                {
                    topSeaeMidwayResult = null;
                }
                sql = "select * from op_zenmerio where MASTERNO='" + strBSNO + "' and BSNO<>MASTERNO and BLTYPE='拼箱分票'";
                topSeaeMidwayResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
                try
                {
                    if (topSeaeMidwayResult.Tables[0].Rows.Count > 0)
                    {
                        strError = "当前业务有其相关的拼箱分票信息，请先删除！";
                        return strError;
                    }
                }
                catch
                {
                    topSeaeMidwayResult = null;
                }
                sql = "delete from op_zenmerio where BSNO='" + strBSNO + "'";
                bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);
                if (!sqlResult)
                {
                    strError = "删除一票货op_seai操作出错！";
                    return strError;
                }
                else
                {
                    sql = "delete from op_ctn where BSNO='" + strBSNO + "'";
                    sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);
                    return strError;
                }
            }
        }
        #endregion 海运出口订舱明细删除

        #region 判断输入的提单号已存在

        /// <summary>
        /// 判断输入的提单号已存在
        /// </summary>
        public string GetISBSNO(string strBSNO)
        {
            string strBSNOIS;
            // Returns the BSNO itself when op_seae already has it, and "" otherwise. A non-empty
            // result means the number is taken.
            string sql = "select BSNO from op_seae where BSNO='" + strBSNO + "'";
            DataSet BSNOResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            if (BSNOResult.Tables[0].Rows.Count > 0)
            {
                strBSNOIS = BSNOResult.Tables[0].Rows[0]["BSNO"].ToString();
            }
            else
            {
                strBSNOIS = "";
            }
            return strBSNOIS;
        }
        #endregion 判断输入的提单号已存在

        #region 取表字段及说明
        /// <summary>
        /// 取表字段及说明
        /// </summary>
        public DataSet GetTableField(string tableName)
        {
            // Reads SQL Server catalog views: every column of the named table, with its
            // extended-property description where one exists and '-' otherwise. Names come back as
            // Field and descriptions as Explain. An unknown table gives null.
            string sql = "SELECT a.name AS Field,isnull(g.[value],'-') AS Explain FROM sys.columns a left join sys.extended_properties g on (a.object_id = g.major_id AND g.minor_id = a.column_id) WHERE object_id =(SELECT object_id FROM sys.tables WHERE name = '" + tableName + "')";
            DataSet signParticularyResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (signParticularyResult.Tables[0].Rows.Count <= 0)
                {
                    signParticularyResult = null;
                }
            }
            catch
            {
                signParticularyResult = null;
            }
            return signParticularyResult;
        }
        #endregion 取表字段及说明

        #region 提单模板参数设置
        /// <summary>
        /// 访问保存内容
        /// </summary>
        public string GetTSysTemplateSetInsert(string TEMPLATEID, string MARKS_SET, string DESCRIPTION_SETS, string KGS_DIGITAL, string CBM_DIGITAL, string strUserID)
        {
            string strError;
            // Stores the bill-template settings for one TEMPLATEID. The two digit settings are
            // written as quoted text. Whether a second insert for the same TEMPLATEID is allowed
            // depends on the table's keys.
            string sql = "insert into sys_Template_set(TEMPLATEID, [MARKS_SET], [DESCRIPTION_SETS], [KGS_DIGITAL], [CBM_DIGITAL]) values('" + TEMPLATEID + "','" + MARKS_SET + "','" + DESCRIPTION_SETS + "','" + KGS_DIGITAL + "','" + CBM_DIGITAL + "')";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);
            strError = "";
            if (!sqlResult)
            {
                strError = "提单模板参数设置插入sys_Template_set操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        public string GetTSysTemplateSetUpdate(string TEMPLATEID, string MARKS_SET, string DESCRIPTION_SETS, string KGS_DIGITAL, string CBM_DIGITAL, string strUserID)
        {
            string strError;
            // Updates the settings of an existing TEMPLATEID. A missing row is not reported,
            // because SqlHelper's bool does not report how many rows changed.
            string sql = "update sys_Template_set set [MARKS_SET]='" + MARKS_SET + "', [DESCRIPTION_SETS]='" + DESCRIPTION_SETS + "', [KGS_DIGITAL]='" + KGS_DIGITAL + "', [CBM_DIGITAL]='" + CBM_DIGITAL + "' where TEMPLATEID='" + TEMPLATEID + "'";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);
            strError = "";
            if (!sqlResult)
            {
                strError = "提单模板参数设置更新sys_Template_set操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 取值
        /// </summary>
        public DataSet GetTSysTemplateSet(string TEMPLATEID)
        {
            // Returns the settings row of one template, or null when it has none.
            string sql = "select * from sys_Template_set where TEMPLATEID='" + TEMPLATEID + "'";
            DataSet customerResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (customerResult.Tables[0].Rows.Count <= 0)
                {
                    customerResult = null;
                }
            }
            catch
            {
                customerResult = null;
            }
            return customerResult;
        }
        #endregion 提单模板参数设置

        #region 海运进出口对应提单模板名称访问
        /// <summary>
        /// 海运进出口对应提单模板名称访问
        /// </summary>
        public string GetTCodeTemplateTEMPLATE(string TEMPLATEID)
        {
            string strTEMPLATE;
            // Returns the TEMPLATE name for a TEMPLATEID, or "" when the id is unknown.
            string sql = "select TEMPLATE from code_Template where TEMPLATEID='" + TEMPLATEID + "'";
            DataSet CORPIDResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            if (CORPIDResult.Tables[0].Rows.Count > 0)
            {
                strTEMPLATE = CORPIDResult.Tables[0].Rows[0]["TEMPLATE"].ToString();
            }
            else
            {
                strTEMPLATE = "";
            }
            return strTEMPLATE;
        }
        /// <summary>
        /// 海运进出口取所有单行显示的提单模板名称
        /// </summary>
        public DataSet GetTCodeTemplate()
        {
            // Returns every row of code_Template, or null when the table is empty.
            string sql = "select * from code_Template";
            DataSet customerResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (customerResult.Tables[0].Rows.Count <= 0)
                {
                    customerResult = null;
                }
            }
            catch
            {
                customerResult = null;
            }
            return customerResult;
        }
        #endregion 海运进出口对应提单模板名称访问

        #region 海运进出口取最新集装箱资料
        /// <summary>
        /// 海运进出口取最新集装箱资料
        /// </summary>
        public DataSet GetTopCtn(string strBSNO)
        {
            // Returns every op_ctn row of the booking, in no set order, or null when the booking
            // has no containers.
            string sql = "select * from op_ctn where BSNO='" + strBSNO + "'";
            DataSet topSeaeMidwayResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (topSeaeMidwayResult.Tables[0].Rows.Count <= 0)
                {
                    topSeaeMidwayResult = null;
                }
            }
            catch
            {
                topSeaeMidwayResult = null;
            }
            return topSeaeMidwayResult;
        }
        #endregion 海运进出口取最新集装箱资料

        #region 业务函电列表的删除
        /// <summary>
        /// 业务函电列表的删除
        /// </summary>
        public string GetTopLetterDel(string leid, string LETTERNAME, string strUserID)
        {
            // Deletes a letter in two steps. First the detail row goes from the table chosen by
            // LETTERNAME: one of four fixed names mapping to op_letter_yard, op_letter_change,
            // op_letter_sur and op_letter_truck. Then the op_letter header is deleted. A failed
            // detail delete returns at once and keeps the header. A LETTERNAME outside the four
            // deletes only the header.
            string strError = "";
            string str;
            if (LETTERNAME.Trim().Equals("入货通知"))
            {
                str = "delete from op_letter_yard where [LE_ID]='" + leid + "'";
                bool booleanResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, str);
                if (!booleanResult)
                {
                    strError = "业务函电入货通知信息删除op_letter_yard操作出错！";
                    return strError;
                }
            }
            else if (LETTERNAME.Trim().Equals("更改通知"))
            {
                str = "delete from op_letter_change where [LE_ID]='" + leid + "'";
                bool booleanResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, str);
                if (!booleanResult)
                {
                    strError = "业务函电更改通知信息删除op_letter_change操作出错！";
                    return strError;
                }
            }
            else if (LETTERNAME.Trim().Equals("电放保函"))
            {
                str = "delete from op_letter_sur where [LE_ID]='" + leid + "'";
                bool booleanResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, str);
                if (!booleanResult)
                {
                    strError = "业务函电电放保函信息删除op_letter_sur操作出错！";
                    return strError;
                }
            }
            else if (LETTERNAME.Trim().Equals("派车通知"))
            {
                str = "delete from op_letter_truck where [LE_ID]='" + leid + "'";
                bool booleanResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, str);
                if (!booleanResult)
                {
                    strError = "业务函电派车通知信息删除op_letter_truck操作出错！";
                    return strError;
                }
            }
            // The header is deleted last, so a failure while deleting the detail keeps the letter
            // listed and a retry can find it.
            str = "delete from op_letter where [LE_ID]='" + leid + "'";
            bool booleanResult1 = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, str);
            strError = "";
            if (!booleanResult1)
            {
                strError = "业务函电列表信息删除op_letter操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        #endregion 业务函电列表的删除

        #region 取对应业务函电信息
        /// <summary>
        /// 获得业务数据实体(函电列表)
        /// </summary>
        public DataSet GetTopLetter(string strLEID)
        {
            // Returns the header row of a letter by LE_ID, or null when it does not exist.
            string sql = "select * from op_letter where LE_ID='" + strLEID + "'";
            DataSet topSeaeMidwayResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (topSeaeMidwayResult.Tables[0].Rows.Count <= 0)
                {
                    topSeaeMidwayResult = null;
                }
            }
            catch
            {
                topSeaeMidwayResult = null;
            }
            return topSeaeMidwayResult;
        }


        #region 入货通知(函电列表)
        /// <summary>
        /// 入货通知(函电列表)添加
        /// </summary>
        public string GetTopLetterYardInsert(string strLEID, string strBSNO, string tbTO, string tbATTN, string tbATTNTEL, string tbATTNFAX, string tbFM, string tbFMTEL, string tbFMFAX, string tbFMEMAIL, string hd_comboDOC, string tbMBLNO, string tbPORTDISCHARGE, string tbVESSELVOYNO, string tbETD, string tbPKC, string tbCNTR, string tbDESCRIPTION, string ddlYARD, string tbAddress, string tbCHIEF, string tbTel, string ddlYARD2, string tbAddress2, string tbCHIEF2, string tbTel2, string tbCLOSINGDATE, string tbCLOSEDOCDATE, string tbExportCustoms, string tbCustomsCode, string tbDeclarationCode, string tbREMARK, string tbDOCTEL, string tbDOCFAX, string tbDOCEMAIL, string strUserID)
        {
            // Writes the op_letter header with the fixed letter-type literal in LETTERNAME and
            // getdate() as INPUTTIME; the sender tbFM goes into INPUTBY. The detail row is written
            // only when this header insert succeeded.
            string sqlText = "insert into op_letter(LE_ID,BSNO,HEAD_TO,HEAD_ATTN,LETTERNAME,INPUTBY,INPUTTIME,HEAD_ATTNTEL,HEAD_ATTNFAX,HEAD_FMTEL,HEAD_FMFAX,HEAD_FMEMAIL) values('" + strLEID + "','" + strBSNO + "','" + tbTO + "','" + tbATTN + "','入货通知','" + tbFM + "',getdate(),'" + tbATTNTEL + "','" + tbATTNFAX + "','" + tbFMTEL + "','" + tbFMFAX + "','" + tbFMEMAIL + "')";
            bool succeeded = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            string strError = "";
            if (!succeeded)
            {
                strError = "业务函电信息添加op_letter操作出错！";
                return strError;
            }

            // {0}, {1} and {2} are placeholders for ETD, CLOSINGDATE and CLOSEDOCDATE.
            // String.Format fills them once each date has become either NULL or a quoted literal.
            sqlText = "insert into op_letter_yard(LE_ID,MBLNO,PORTDISCHARGE,VESSELVOYNO,ETD,PKC,CNTR,DESCRIPTION,YARD,Address,CHIEF,Tel,YARD2,Address2,CHIEF2,Tel2,CLOSINGDATE,CLOSEDOCDATE,ExportCustoms,CustomsCode,DeclarationCode,REMARK,DOC,DOCTEL,DOCFAX,DOCEMAIL) values('" + strLEID + "','" + tbMBLNO + "','" + tbPORTDISCHARGE + "','" + tbVESSELVOYNO + "',{0},'" + tbPKC + "','" + tbCNTR + "','" + tbDESCRIPTION + "','" + ddlYARD + "','" + tbAddress + "','" + tbCHIEF + "','" + tbTel + "','" + ddlYARD2 + "','" + tbAddress2 + "','" + tbCHIEF2 + "','" + tbTel2 + "',{1},{2},'" + tbExportCustoms + "','" + tbCustomsCode + "','" + tbDeclarationCode + "','" + tbREMARK + "','" + hd_comboDOC + "','" + tbDOCTEL + "','" + tbDOCFAX + "','" + tbDOCEMAIL + "')";
            // A blank date, or one containing 0001 (as a default DateTime prints), becomes an
            // unquoted NULL. Anything else is trimmed and wrapped in quotes for SQL Server to
            // convert.
            if (tbETD.Trim().IndexOf("0001") > -1 || tbETD.Trim() == "")
            {
                tbETD = "NULL";
            }
            else
            {
                tbETD = "'" + tbETD.Trim() + "'";
            }
            if (tbCLOSINGDATE.Trim().IndexOf("0001") > -1 || tbCLOSINGDATE.Trim() == "")
            {
                tbCLOSINGDATE = "NULL";
            }
            else
            {
                tbCLOSINGDATE = "'" + tbCLOSINGDATE.Trim() + "'";
            }
            if (tbCLOSEDOCDATE.Trim().IndexOf("0001") > -1 || tbCLOSEDOCDATE.Trim() == "")
            {
                tbCLOSEDOCDATE = "NULL";
            }
            else
            {
                tbCLOSEDOCDATE = "'" + tbCLOSEDOCDATE.Trim() + "'";
            }
            sqlText = String.Format(sqlText, tbETD, tbCLOSINGDATE, tbCLOSEDOCDATE);
            succeeded = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            strError = "";
            // If the detail insert fails, the header with this LE_ID and BSNO is deleted again to
            // undo the first step, and the detail error message is returned.
            if (!succeeded)
            {
                string sqlyY = "delete from op_letter where [LE_ID]='" + strLEID + "' and BSNO='" + strBSNO + "'";
                bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlyY);
                strError = "业务函电入货通知信息添加op_letter_yard操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }

        /// <summary>
        /// 入货通知(函电列表)修改
        /// </summary>
        public string GetTopLetterYardUpdate(string strLEID, string tbTO, string tbATTN, string tbATTNTEL, string tbATTNFAX, string tbFM, string tbFMTEL, string tbFMFAX, string tbFMEMAIL, string hd_comboDOC, string tbMBLNO, string tbPORTDISCHARGE, string tbVESSELVOYNO, string tbETD, string tbPKC, string tbCNTR, string tbDESCRIPTION, string ddlYARD, string tbAddress, string tbCHIEF, string tbTel, string ddlYARD2, string tbAddress2, string tbCHIEF2, string tbTel2, string tbCLOSINGDATE, string tbCLOSEDOCDATE, string tbExportCustoms, string tbCustomsCode, string tbDeclarationCode, string tbREMARK, string tbDOCTEL, string tbDOCFAX, string tbDOCEMAIL, string strUserID)
        {
            // Updates the header, then the detail, both by LE_ID. UpdateTime takes the database
            // time. The detail update runs only after the header update succeeded.
            string sqlText = "update op_letter set HEAD_TO='" + tbTO + "',HEAD_ATTN='" + tbATTN + "',UpdateTime=getdate(),HEAD_ATTNTEL='" + tbATTNTEL + "',HEAD_ATTNFAX='" + tbATTNFAX + "',HEAD_FMTEL='" + tbFMTEL + "',HEAD_FMFAX='" + tbFMFAX + "',HEAD_FMEMAIL='" + tbFMEMAIL + "' where LE_ID='" + strLEID + "'";
            bool succeeded = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            string strError = "";
            if (!succeeded)
            {
                strError = "业务函电信息更新op_letter操作出错！";
                return strError;
            }

            // Here the placeholders take whole assignments such as ETD=NULL or ETD='...', so a
            // blank or default date clears the stored value.
            sqlText = "update op_letter_yard set MBLNO='" + tbMBLNO + "',PORTDISCHARGE='" + tbPORTDISCHARGE + "',VESSELVOYNO='" + tbVESSELVOYNO + "',{0},PKC='" + tbPKC + "',CNTR='" + tbCNTR + "',DESCRIPTION='" + tbDESCRIPTION + "',YARD='" + ddlYARD + "',Address='" + tbAddress + "',CHIEF='" + tbCHIEF + "',Tel='" + tbTel + "',YARD2='" + ddlYARD2 + "',Address2='" + tbAddress2 + "',CHIEF2='" + tbCHIEF2 + "',Tel2='" + tbTel2 + "',{1},{2},ExportCustoms='" + tbExportCustoms + "',CustomsCode='" + tbCustomsCode + "',DeclarationCode='" + tbDeclarationCode + "',REMARK='" + tbREMARK + "',[DOC]='" + hd_comboDOC + "',DOCTEL='" + tbDOCTEL + "',DOCFAX='" + tbDOCFAX + "',DOCEMAIL='" + tbDOCEMAIL + "' where LE_ID='" + strLEID + "'";
            if (tbETD.Trim().IndexOf("0001") > -1 || tbETD.Trim() == "")
            {
                tbETD = "ETD=NULL";
            }
            else
            {
                tbETD = "ETD='" + tbETD.Trim() + "'";
            }
            if (tbCLOSINGDATE.Trim().IndexOf("0001") > -1 || tbCLOSINGDATE.Trim() == "")
            {
                tbCLOSINGDATE = "CLOSINGDATE=NULL";
            }
            else
            {
                tbCLOSINGDATE = "CLOSINGDATE='" + tbCLOSINGDATE.Trim() + "'";
            }
            if (tbCLOSEDOCDATE.Trim().IndexOf("0001") > -1 || tbCLOSEDOCDATE.Trim() == "")
            {
                tbCLOSEDOCDATE = "CLOSEDOCDATE=NULL";
            }
            else
            {
                tbCLOSEDOCDATE = "CLOSEDOCDATE='" + tbCLOSEDOCDATE.Trim() + "'";
            }
            sqlText = String.Format(sqlText, tbETD, tbCLOSINGDATE, tbCLOSEDOCDATE);
            succeeded = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            strError = "";
            if (!succeeded)
            {
                strError = "业务函电入货通知信息更新op_letter_yard操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 入货通知(函电列表)获得业务数据实体
        /// </summary>
        public DataSet GetTopLetterYard(string strLEID)
        {
            // Returns the yard-letter detail row, or null when the letter has none.
            string sql = "select * from op_letter_yard where LE_ID='" + strLEID + "'";
            DataSet topSeaeMidwayResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (topSeaeMidwayResult.Tables[0].Rows.Count <= 0)
                {
                    topSeaeMidwayResult = null;
                }
            }
            catch
            {
                topSeaeMidwayResult = null;
            }
            return topSeaeMidwayResult;
        }
        #endregion 入货通知(函电列表)

        #region 更改通知(函电列表)
        /// <summary>
        /// 更改通知(函电列表)添加
        /// </summary>
        public string GetTopLetterChangeInsert(string strLEID, string strBSNO, string tbTO, string tbATTN, string tbFM, string tbMBLNO, string tbPORTDISCHARGE, string tbVESSELVOYNO, string tbETD, string tbPKC, string tbCNTR, string tbProName, string tbProOld, string tbProNew, string tbREMARK, string strUserID)
        {
            // The header stores the current date of the web server, rendered as text by the
            // default DateTime formatting, as INPUTTIME. The yard letter uses the database's
            // getdate() instead.
            string sqlText = "insert into op_letter(LE_ID,BSNO,HEAD_TO,HEAD_ATTN,LETTERNAME,INPUTBY,INPUTTIME) values('" + strLEID + "','" + strBSNO + "','" + tbTO + "','" + tbATTN + "','更改通知','" + tbFM + "','" + System.DateTime.Today.Date + "')";
            bool succeeded = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            string strError = "";
            if (!succeeded)
            {
                strError = "业务函电信息添加op_letter操作出错！";
                return strError;
            }
            // The single {0} placeholder takes ETD. The blank-or-0001 rule produces NULL, as in
            // the yard letter.
            sqlText = "insert into op_letter_change(LE_ID,MBLNO,PORTDISCHARGE,VESSELVOYNO,ETD,PKC,CNTR,ProName,ProOld,ProNew,REMARK) values('" + strLEID + "','" + tbMBLNO + "','" + tbPORTDISCHARGE + "','" + tbVESSELVOYNO + "',{0},'" + tbPKC + "','" + tbCNTR + "','" + tbProName + "','" + tbProOld + "','" + tbProNew + "','" + tbREMARK + "')";
            if (tbETD.Trim().IndexOf("0001") > -1 || tbETD.Trim() == "")
            {
                tbETD = "NULL";
            }
            else
            {
                tbETD = "'" + tbETD.Trim() + "'";
            }
            sqlText = String.Format(sqlText, tbETD);
            succeeded = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            strError = "";
            if (!succeeded)
            {
                // Undoes the header insert when the change-letter detail cannot be written.
                string sqlyY = "delete from op_letter where LE_ID='" + strLEID + "' and BSNO='" + strBSNO + "'";
                bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlyY);
                strError = "业务函电更改通知信息添加op_letter_change操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 更改通知(函电列表)修改
        /// </summary>
        public string GetTopLetterChangeUpdate(string strLEID, string tbTO, string tbATTN, string tbFM, string tbMBLNO, string tbPORTDISCHARGE, string tbVESSELVOYNO, string tbETD, string tbPKC, string tbCNTR, string tbProName, string tbProOld, string tbProNew, string tbREMARK, string strUserID)
        {
            // UpdateTime is DateTime.Now of the web server, written as text.
            string sqlText = "update op_letter set HEAD_TO='" + tbTO + "',HEAD_ATTN='" + tbATTN + "',UpdateTime='" + System.DateTime.Now + "' where LE_ID='" + strLEID + "'";
            bool succeeded = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            string strError = "";
            if (!succeeded)
            {
                strError = "业务函电信息更新op_letter操作出错！";
                return strError;
            }

            // {0} receives the whole ETD assignment, so a blank ETD sets the column to NULL.
            sqlText = "update op_letter_change set MBLNO='" + tbMBLNO + "',PORTDISCHARGE='" + tbPORTDISCHARGE + "',VESSELVOYNO='" + tbVESSELVOYNO + "',{0},PKC='" + tbPKC + "',CNTR='" + tbCNTR + "',ProName='" + tbProName + "',ProOld='" + tbProOld + "',ProNew='" + tbProNew + "',REMARK='" + tbREMARK + "' where LE_ID='" + strLEID + "'";
            if (tbETD.Trim().IndexOf("0001") > -1 || tbETD.Trim() == "")
            {
                tbETD = "ETD=NULL";
            }
            else
            {
                tbETD = "ETD='" + tbETD.Trim() + "'";
            }
            sqlText = String.Format(sqlText, tbETD);
            succeeded = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            strError = "";
            if (!succeeded)
            {
                strError = "业务函电更改通知信息更新op_letter_change操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 更改通知(函电列表)获得业务数据实体
        /// </summary>
        public DataSet GetTopLetterChange(string strLEID)
        {
            // Returns the change-letter detail row, or null when absent.
            string sql = "select * from op_letter_change where LE_ID='" + strLEID + "'";
            DataSet topSeaeMidwayResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (topSeaeMidwayResult.Tables[0].Rows.Count <= 0)
                {
                    topSeaeMidwayResult = null;
                }
            }
            catch
            {
                topSeaeMidwayResult = null;
            }
            return topSeaeMidwayResult;
        }
        #endregion 更改通知(函电列表)

        #region 电放保函(函电列表)
        /// <summary>
        /// 电放保函(函电列表)添加
        /// </summary>
        public string GetTopLetterSurInsert(string strLEID, string strBSNO, string tbTO, string tbATTN, string tbFM, string tbMBLNO, string tbPORTLOAD, string tbPORTDISCHARGE, string tbVESSELVOYNO, string tbCONSIGNEE, string tbREMARK, string strUserID)
        {
            // The header follows the change-letter pattern. No date placeholders are needed for
            // this detail, and a failed detail insert removes the header again.
            string sqlText = "insert into op_letter(LE_ID,BSNO,HEAD_TO,HEAD_ATTN,LETTERNAME,INPUTBY,INPUTTIME) values('" + strLEID + "','" + strBSNO + "','" + tbTO + "','" + tbATTN + "','电放保函','" + tbFM + "','" + System.DateTime.Today.Date + "')";
            bool succeeded = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            string strError = "";
            if (!succeeded)
            {
                strError = "业务函电信息添加op_letter操作出错！";
                return strError;
            }
            sqlText = "insert into op_letter_Sur(LE_ID,MBLNO,PORTLOAD,PORTDISCHARGE,VESSELVOYNO,CONSIGNEE,REMARK) values('" + strLEID + "','" + tbMBLNO + "','" + tbPORTLOAD + "','" + tbPORTDISCHARGE + "','" + tbVESSELVOYNO + "','" + tbCONSIGNEE + "','" + tbREMARK + "')";
            succeeded = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            strError = "";
            if (!succeeded)
            {
                string sqlyY = "delete from op_letter where [LE_ID]='" + strLEID + "' and BSNO='" + strBSNO + "'";
                bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlyY);
                strError = "业务函电电放保函信息添加op_letter_Sur操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 电放保函(函电列表)修改
        /// </summary>
        public string GetTopLetterSurUpdate(string strLEID, string tbTO, string tbATTN, string tbFM, string tbMBLNO, string tbPORTLOAD, string tbPORTDISCHARGE, string tbVESSELVOYNO, string tbCONSIGNEE, string tbREMARK, string strUserID)
        {
            // Header then detail, both matched by LE_ID. The detail update runs only after the
            // header update succeeded.
            string sqlText = "update op_letter set HEAD_TO='" + tbTO + "',HEAD_ATTN='" + tbATTN + "',UpdateTime='" + System.DateTime.Now + "' where LE_ID='" + strLEID + "'";
            bool succeeded = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            string strError = "";
            if (!succeeded)
            {
                strError = "业务函电信息更新op_letter操作出错！";
                return strError;
            }

            sqlText = "update op_letter_Sur set MBLNO='" + tbMBLNO + "',PORTLOAD='" + tbPORTLOAD + "',PORTDISCHARGE='" + tbPORTDISCHARGE + "',VESSELVOYNO='" + tbVESSELVOYNO + "',CONSIGNEE='" + tbCONSIGNEE + "',REMARK='" + tbREMARK + "' where LE_ID='" + strLEID + "'";
            succeeded = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            strError = "";
            if (!succeeded)
            {
                strError = "业务函电电放保函信息更新op_letter_Sur操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 电放保函(函电列表)获得业务数据实体
        /// </summary>
        public DataSet GetTopLetterSur(string strLEID)
        {
            // Returns the release-guarantee detail row, or null when absent.
            string sql = "select * from op_letter_sur where LE_ID='" + strLEID + "'";
            DataSet topSeaeMidwayResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (topSeaeMidwayResult.Tables[0].Rows.Count <= 0)
                {
                    topSeaeMidwayResult = null;
                }
            }
            catch
            {
                topSeaeMidwayResult = null;
            }
            return topSeaeMidwayResult;
        }
        #endregion 电放保函(函电列表)

        #region 派车通知(函电列表)
        /// <summary>
        /// 派车通知(函电列表)添加
        /// </summary>
        public string GetTopLetterTruckInsert(string strLEID, string strBSNO, string tbTO, string tbATTN, string tbATTNFAX, string tbFM, string hd_comboTRUCK, string tbCTNS, string hd_comboYARD, string tbYARDATTN, string tbYARDTEL, string tbFACTRYATTN, string tbFACTRYTEL, string tbFACTRYADDR, string tbFACTRYTIME, string hd_comboRETURNYARD, string tbRETURNATTN, string tbRETURNTEL, string tbTRUCKFEE, string tbPAYTYPE, string tbREMARK, string tbCLOSINGDATE, string strUserID)
        {
            // For this letter type, HEAD_ATTNFAX is also stored on the header.
            string sqlText = "insert into op_letter(LE_ID,BSNO,HEAD_TO,HEAD_ATTN,HEAD_ATTNFAX,LETTERNAME,INPUTBY,INPUTTIME) values('" + strLEID + "','" + strBSNO + "','" + tbTO + "','" + tbATTN + "','" + tbATTNFAX + "','派车通知','" + tbFM + "','" + System.DateTime.Today.Date + "')";
            bool succeeded = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            string strError = "";
            if (!succeeded)
            {
                strError = "业务函电信息添加op_letter操作出错！";
                return strError;
            }
            // {0} takes TRUCKFEE, {1} an optional extra column name and {2} its value. A real
            // closing date adds ",CLOSINGDATE" to the column list and ",'date'" to the values. A
            // blank or default date leaves both out, so the column keeps its default.
            sqlText = "insert into op_letter_truck(LE_ID,TRUCK, CTNS, YARD, YARDATTN, YARDTEL, FACTRYATTN, FACTRYTEL, FACTRYADDR,FACTRYTIME, RETURNYARD, RETURNATTN, RETURNTEL, TRUCKFEE, PAYTYPE, REMARK{1}) values('" + strLEID + "','" + hd_comboTRUCK + "','" + tbCTNS + "','" + hd_comboYARD + "','" + tbYARDATTN + "','" + tbYARDTEL + "','" + tbFACTRYATTN + "','" + tbFACTRYTEL + "','" + tbFACTRYADDR + "','" + tbFACTRYTIME + "','" + hd_comboRETURNYARD + "','" + tbRETURNATTN + "','" + tbRETURNTEL + "',{0},'" + tbPAYTYPE + "','" + tbREMARK + "'{2})";
            // A blank fee is written as 0. Any other fee text is quoted and left to SQL Server to
            // convert to the column type.
            if (tbTRUCKFEE.Trim() == "")
            {
                tbTRUCKFEE = "0";
            }
            else
            {
                tbTRUCKFEE = "'" + tbTRUCKFEE.Trim() + "'";
            }
            string newADD = "";
            if (tbCLOSINGDATE.Trim().IndexOf("0001") > -1 || tbCLOSINGDATE.Trim() == "")
            {
                newADD = "";
                tbCLOSINGDATE = "";
            }
            else
            {
                newADD = ",CLOSINGDATE";
                tbCLOSINGDATE = ",'" + tbCLOSINGDATE.Trim() + "'";
            }
            sqlText = String.Format(sqlText, tbTRUCKFEE, newADD, tbCLOSINGDATE);
            succeeded = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            strError = "";
            if (!succeeded)
            {
                string sqlyY = "delete from op_letter where [LE_ID]='" + strLEID + "' and BSNO='" + strBSNO + "'";
                bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlyY);
                strError = "业务函电派车通知信息添加op_letter_truck操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 派车通知(函电列表)修改
        /// </summary>
        public string GetTopLetterTruckUpdate(string strLEID, string tbTO, string tbATTN, string tbATTNFAX, string tbFM, string hd_comboTRUCK, string tbCTNS, string hd_comboYARD, string tbYARDATTN, string tbYARDTEL, string tbFACTRYATTN, string tbFACTRYTEL, string tbFACTRYADDR, string tbFACTRYTIME, string hd_comboRETURNYARD, string tbRETURNATTN, string tbRETURNTEL, string tbTRUCKFEE, string tbPAYTYPE, string tbREMARK, string tbCLOSINGDATE, string strUserID)
        {
            string sqlText = "update op_letter set HEAD_TO='" + tbTO + "',HEAD_ATTN='" + tbATTN + "',HEAD_ATTNFAX='" + tbATTNFAX + "',UpdateTime='" + System.DateTime.Now + "' where LE_ID='" + strLEID + "'";
            bool succeeded = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            string strError = "";
            if (!succeeded)
            {
                strError = "业务函电信息更新op_letter操作出错！";
                return strError;
            }

            // Here the placeholders carry a leading comma and the whole assignment. A blank
            // closing date leaves CLOSINGDATE untouched, while the yard letter's update sets its
            // dates to NULL.
            sqlText = "update op_letter_truck set TRUCK='" + hd_comboTRUCK + "',CTNS='" + tbCTNS + "',YARD='" + hd_comboYARD + "',YARDATTN='" + tbYARDATTN + "',YARDTEL='" + tbYARDTEL + "',FACTRYATTN='" + tbFACTRYATTN + "',FACTRYTEL='" + tbFACTRYTEL + "',FACTRYADDR='" + tbFACTRYADDR + "',FACTRYTIME='" + tbFACTRYTIME + "',RETURNYARD='" + hd_comboRETURNYARD + "',RETURNATTN='" + tbRETURNATTN + "',RETURNTEL='" + tbRETURNTEL + "'{0},PAYTYPE='" + tbPAYTYPE + "',REMARK='" + tbREMARK + "'{1} where LE_ID='" + strLEID + "'";
            // A blank fee becomes TRUCKFEE=0; otherwise the trimmed text is quoted.
            if (tbTRUCKFEE.Trim() == "")
            {
                tbTRUCKFEE = ",TRUCKFEE=0";
            }
            else
            {
                tbTRUCKFEE = ",TRUCKFEE='" + tbTRUCKFEE.Trim() + "'";
            }
            if (tbCLOSINGDATE.Trim().IndexOf("0001") > -1 || tbCLOSINGDATE.Trim() == "")
            {
                tbCLOSINGDATE = "";
            }
            else
            {
                tbCLOSINGDATE = ",CLOSINGDATE='" + tbCLOSINGDATE.Trim() + "'";
            }
            sqlText = String.Format(sqlText, tbTRUCKFEE, tbCLOSINGDATE);
            succeeded = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            strError = "";
            if (!succeeded)
            {
                strError = "业务函电派车通知信息更新op_letter_truck操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 派车通知(函电列表)获得业务数据实体
        /// </summary>
        public DataSet GetTopLetterTruck(string strLEID)
        {
            // Returns the truck-letter detail row, or null when absent.
            string sql = "select * from op_letter_truck where LE_ID='" + strLEID + "'";
            DataSet topSeaeMidwayResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (topSeaeMidwayResult.Tables[0].Rows.Count <= 0)
                {
                    topSeaeMidwayResult = null;
                }
            }
            catch
            {
                topSeaeMidwayResult = null;
            }
            return topSeaeMidwayResult;
        }
        #endregion 派车通知(函电列表)
        #endregion 取对应业务函电信息

        #region 签发申请占位更新
        /// <summary>
        /// The caller passes everything after SET, including any WHERE clause, for example
        /// "REMARK='x' where BSNO='y'". The text is appended unchanged.
        /// </summary>
        public string GetOpBlissueUpdate(string strSel, string strUserID)
        {
            string strError = "";
            string sql = "update op_blissue set " + strSel;
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);

            if (!sqlResult)
            {
                strError = "提单签发管理表op_blissue更新操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        #endregion 签发申请占位

        #region 删除签发申请
        public string GetOpBlissuelistDel(string strSel, string strUserID)
        {
            string strError = "";
            // Marks the placeholder number strSel as deleted in op_blissuelist, then marks the
            // op_blissue records that point to it through BSINKNO. Nothing is physically removed.
            // The second update runs only when the first succeeded.
            string sql = "update op_blissuelist set DElFLAG=1 where BSNO='" + strSel + "'";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);

            if (!sqlResult)
            {
                strError = "提单签发申请表op_blissuelist删除操作出错！";
                return strError;
            }
            else
            {
                sql = "update op_blissue set DElFLAG=1 where BSINKNO='" + strSel + "'";
                sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);

                if (!sqlResult)
                {
                    strError = "提单签发管理表op_blissue删除操作出错！";
                    return strError;
                }
                else
                {
                    return strError;
                }
            }
        }
        #endregion 删除签发申请

        #region 签单方式的修改
        ///<summary>
        /// 海运出口|海运进口 业务数据实体-签单方式
        /// </summary>
        public string GetOpSeaeUpdate(string strSel, string strUserID)
        {
            string strError;
            // As in GetOpBlissueUpdate, strSel supplies the assignments and the WHERE clause for
            // op_seae, appended as is.
            string sql = "update op_seae set " + strSel;
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);

            strError = "";
            if (!sqlResult)
            {
                strError = "海运业务信息主表op_seae的签单方式更新操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        #endregion 签单方式的修改

        #region 更改提单编号

        #region  生成占位子单号格
        /// <summary>
        /// 获得占位子单号
        /// </summary>
        public string GetOpSeaeBSNOSel(string strOPNAME, string strBSNO)
        {
            // Allocates the next placeholder number, of the form yyyyMM plus a four-digit serial,
            // from op_blissuelist. When booking strBSNO exists, it records that number with the
            // operator's display name and the booking's VESSEL and VOYNO. Returns the new number,
            // or "" when the insert fails or any step throws.
            string sql = "";
            string newBSNO = "";
            int month = System.DateTime.Today.Month;
            string monthText = "";
            try
            {
                // The month is zero-padded so the LIKE prefix is always six characters. Month 3
                // gives prefix yyyy03, and max(BSNO) picks the largest number starting with it.
                if (month < 10)
                {
                    sql = "select BSNO=max(BSNO) from op_blissuelist where BSNO like '" + System.DateTime.Today.Year + "0" + month + "%'";
                    monthText = "0" + month.ToString();
                }
                else
                {
                    sql = "select BSNO=max(BSNO) from op_blissuelist where BSNO like '" + System.DateTime.Today.Year + month + "%'";
                    monthText = month.ToString();
                }
                DataSet DataSetsql = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
                // max() always returns one row, holding NULL when no number exists for the month.
                // That NULL reads back as "" and selects the first-number branch.
                if (DataSetsql.Tables[0].Rows.Count > 0 && DataSetsql.Tables[0].Rows[0]["BSNO"].ToString().Trim() != "")
                {
                    newBSNO = DataSetsql.Tables[0].Rows[0]["BSNO"].ToString().Trim();
                    // Characters from index 6 on are the serial. It is incremented and written
                    // back at the same width by keeping 10 minus its digit count of leading
                    // characters. Example: yyyy030009 gives serial 10, which has two digits, so
                    // the first 8 characters plus "10" form yyyy030010.
                    int serial = int.Parse(newBSNO.Trim().Substring(6)) + 1;
                    if (serial.ToString().Length == 1)
                    {
                        newBSNO = newBSNO.Trim().Substring(0, 9) + serial.ToString();
                    }
                    else if (serial.ToString().Length == 2)
                    {
                        newBSNO = newBSNO.Trim().Substring(0, 8) + serial.ToString();
                    }
                    else if (serial.ToString().Length == 3)
                    {
                        newBSNO = newBSNO.Trim().Substring(0, 7) + serial.ToString();
                    }
                    else if (serial.ToString().Length == 4)
                    {
                        newBSNO = newBSNO.Trim().Substring(0, 6) + serial.ToString();
                    }
                }
                else
                {
                    // The first number of a month is the six-character prefix followed by 0001.
                    newBSNO = System.DateTime.Today.Year.ToString() + monthText + "0001";
                }

                sql = "select * from op_seae where BSNO='" + strBSNO.Trim() + "'";
                DataSetsql = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
                // If strBSNO is not in op_seae, no op_blissuelist row is inserted, but the newly
                // computed number is still returned.
                if (DataSetsql.Tables[0].Rows.Count > 0)
                {
                    string strCORPID = strOPNAME;
                    // strOPNAME arrives as a user id and is replaced by the display name before
                    // being stored.
                    strOPNAME = GetSHOWNAME(strOPNAME);
                    sql = "insert into op_blissuelist(BSNO,OPNAME,VESSEL,VOYNO) values('" + newBSNO.Trim() + "','" + strOPNAME.Trim() + "','" + DataSetsql.Tables[0].Rows[0]["VESSEL"].ToString().Trim() + "','" + DataSetsql.Tables[0].Rows[0]["VOYNO"].ToString().Trim() + "')";
                    bool blResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);

                    if (!blResult)
                    {
                        newBSNO = "";
                        return newBSNO;
                    }
                }
            }
            catch
            {
                newBSNO = "";
                return newBSNO;
            }
            return newBSNO;
        }
        #endregion  生成占位子单号格

        #region 单据管理-申请提单
        /// <summary>
        /// 单据管理-申请提单
        /// </summary>
        public string GetOpBlissueInsert(string strOPNAME, string strBSINKNO, string strBSNO)
        {
            // Records a bill application for booking strBSNO and returns a code. "" means success.
            // The existing BLNO is returned when an active application exists. "1" means reviving
            // a soft-deleted application failed. "2" means the insert failed, the booking is
            // missing, or an exception occurred.
            string strError = "";
            bool sqlResult = false;

            // Looks only at this booking's application-status records, active or soft-deleted.
            // Signing, checkout and release use their own status literals in the same table.
            string sql = "select * from op_blissue where BSNO='" + strBSNO.Trim() + "' and BLSTATUS='申请提单'";
            DataSet blissueResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (blissueResult.Tables[0].Rows.Count > 0)
                {
                    string strDElFLAG = blissueResult.Tables[0].Rows[0]["DElFLAG"].ToString().Trim();
                    // A soft-deleted application, whose DElFLAG reads back as "True", is reused.
                    // The same op_blissue row gets the new BSINKNO and the booking's current
                    // ISSUETYPE, its BLORDERNO and REMARK are cleared, and DElFLAG returns to 0.
                    if (strDElFLAG == "True")
                    {
                        sql = "select * from op_seae where BSNO='" + strBSNO.Trim() + "'";
                        blissueResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
                        if (blissueResult.Tables[0].Rows.Count > 0)
                        {
                            string strCORPID = strOPNAME;
                            strOPNAME = GetSHOWNAME(strOPNAME);
                            sql = "update op_blissue set BSINKNO='" + strBSINKNO.Trim() + "',ISSUETYPE='" + blissueResult.Tables[0].Rows[0]["ISSUETYPE"].ToString().Trim() + "',BLORDERNO='',REMARK='',DElFLAG=0  where BSNO='" + blissueResult.Tables[0].Rows[0]["BSNO"].ToString().Trim() + "' and BLSTATUS='申请提单'";
                            sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);
                            if (!sqlResult)
                            {
                                strError = "1";
                                return strError;
                            }
                        }
                    }
                    else
                    {
                        // An active application already exists, so its BLNO is returned as the
                        // reply and nothing is written.
                        strError = blissueResult.Tables[0].Rows[0]["BLNO"].ToString().Trim();
                        return strError;
                    }
                }
                else
                {
                    // With no earlier application, a new row copies BSNO, MBLNO (stored as BLNO)
                    // and ISSUETYPE from the booking, and stores the operator's display name and
                    // the placeholder number strBSINKNO.
                    sql = "select * from op_seae where BSNO='" + strBSNO.Trim() + "'";
                    blissueResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
                    if (blissueResult.Tables[0].Rows.Count > 0)
                    {
                        string strCORPID = strOPNAME;
                        strOPNAME = GetSHOWNAME(strOPNAME);
                        sql = "insert into op_blissue(BSNO,BLNO,BLSTATUS,ISSUETYPE,OPNAME,BSINKNO) values('" + blissueResult.Tables[0].Rows[0]["BSNO"].ToString().Trim() + "','" + blissueResult.Tables[0].Rows[0]["MBLNO"].ToString().Trim() + "','申请提单','" + blissueResult.Tables[0].Rows[0]["ISSUETYPE"].ToString().Trim() + "','" + strOPNAME.Trim() + "','" + strBSINKNO.Trim() + "')";
                        sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);
                        if (!sqlResult)
                        {
                            strError = "2";
                            return strError;
                        }
                    }
                    else
                    {
                        strError = "2";
                        return strError;
                    }
                }
            }
            catch
            {
                strError = "2";
            }

            return strError;
        }
        ///<summary>
        /// 单据管理-签单
        /// </summary>
        public string GetOpBlissueSignInsert(string strOPNAME, string strBSNO, string strISSUETYPE)
        {
            // Records the signing of a booking's bill once. Return codes: "" on success; ",4,"
            // plus BLNO when an active signed record exists; ",3," plus MBLNO when the booking's
            // ISSUETYPE differs from strISSUETYPE; "2" for a missing booking, a failed insert or
            // an exception.
            string strError = "";
            bool sqlResult = false;

            string sql = "select * from op_blissue where BSNO='" + strBSNO.Trim() + "' and BLSTATUS='提单签收' and DElFLAG=0";
            DataSet blissueResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (blissueResult.Tables[0].Rows.Count > 0)
                {
                    strError = ",4," + blissueResult.Tables[0].Rows[0]["BLNO"].ToString().Trim();
                    return strError;
                }
                else
                {
                    sql = "select * from op_seae where BSNO='" + strBSNO.Trim() + "'";
                    blissueResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
                    if (blissueResult.Tables[0].Rows.Count > 0)
                    {
                        // The issue type on the booking must equal strISSUETYPE after trimming
                        // before anything is recorded.
                        if (blissueResult.Tables[0].Rows[0]["ISSUETYPE"].ToString().Trim() != strISSUETYPE.Trim())
                        {
                            strError = ",3," + blissueResult.Tables[0].Rows[0]["MBLNO"].ToString().Trim();
                            return strError;
                        }
                        else
                        {
                            string strCORPID = strOPNAME;
                            strOPNAME = GetSHOWNAME(strOPNAME);
                            // The new signed record stores strISSUETYPE and the operator's display
                            // name. BLNO is copied from the booking's MBLNO.
                            sql = "insert into op_blissue(BSNO,BLNO,BLSTATUS,ISSUETYPE,OPNAME) values('" + blissueResult.Tables[0].Rows[0]["BSNO"].ToString().Trim() + "','" + blissueResult.Tables[0].Rows[0]["MBLNO"].ToString().Trim() + "','提单签收','" + strISSUETYPE.Trim() + "','" + strOPNAME.Trim() + "')";
                            sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);
                            if (!sqlResult)
                            {
                                strError = "2";
                                return strError;
                            }
                        }
                    }
                    else
                    {
                        strError = "2";
                        return strError;
                    }
                }
            }
            catch
            {
                strError = "2";
            }

            return strError;
        }
        ///<summary>
        /// 单据管理-签出
        /// </summary>
        public string GetOpBlissueCheckoutInsert(string strOPNAME, string strBSNO, string strEXPRESSCORP, string strEXPRESSNO)
        {
            // Records the checkout of a signed bill. An active signed record must exist, and its
            // ISSUETYPE is carried over. An active checkout record returns "4+" plus BLNO and
            // stops. "2" covers a missing booking, a failed insert or an exception.
            string strError = "";
            bool sqlResult = false;
            string strISSUETYPE = "";
            string sql = "select * from op_blissue where BSNO='" + strBSNO.Trim() + "' and BLSTATUS='提单签收' and DElFLAG=0";
            DataSet blissueResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (blissueResult.Tables[0].Rows.Count > 0)
                {
                    strISSUETYPE = blissueResult.Tables[0].Rows[0]["ISSUETYPE"].ToString().Trim();
                    sql = "select * from op_blissue where BSNO='" + strBSNO.Trim() + "' and BLSTATUS='提单签出' and DElFLAG=0";
                    blissueResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
                    if (blissueResult.Tables[0].Rows.Count > 0)
                    {
                        strError = "4+" + blissueResult.Tables[0].Rows[0]["BLNO"].ToString().Trim();
                        return strError;
                    }
                    sql = "select * from op_seae where BSNO='" + strBSNO.Trim() + "'";
                    blissueResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
                    if (blissueResult.Tables[0].Rows.Count > 0)
                    {
                        string strCORPID = strOPNAME;
                        strOPNAME = GetSHOWNAME(strOPNAME);
                        // For the issue type literal tested here, the courier company and number
                        // are stored empty. Every other type keeps strEXPRESSCORP and
                        // strEXPRESSNO, trimmed.
                        if (strISSUETYPE == "电放")
                        {
                            sql = "insert into op_blissue(BSNO,BLNO,BLSTATUS,ISSUETYPE,OPNAME,EXPRESSCORP,EXPRESSNO) values('" + blissueResult.Tables[0].Rows[0]["BSNO"].ToString().Trim() + "','" + blissueResult.Tables[0].Rows[0]["MBLNO"].ToString().Trim() + "','提单签出','" + strISSUETYPE.Trim() + "','" + strOPNAME.Trim() + "','','')";
                        }
                        else
                        {
                            sql = "insert into op_blissue(BSNO,BLNO,BLSTATUS,ISSUETYPE,OPNAME,EXPRESSCORP,EXPRESSNO) values('" + blissueResult.Tables[0].Rows[0]["BSNO"].ToString().Trim() + "','" + blissueResult.Tables[0].Rows[0]["MBLNO"].ToString().Trim() + "','提单签出','" + strISSUETYPE.Trim() + "','" + strOPNAME.Trim() + "','" + strEXPRESSCORP.Trim() + "','" + strEXPRESSNO.Trim() + "')";
                        }
                        sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);
                        if (!sqlResult)
                        {
                            strError = "2";
                            return strError;
                        }
                    }
                    else
                    {
                        strError = "2";
                        return strError;
                    }
                }
                else
                {
                    strError = "3+" + blissueResult.Tables[0].Rows[0]["BLNO"].ToString().Trim();
                    return strError;
                }
            }
            catch
            {
                strError = "2";
            }

            return strError;
        }
        ///<summary>
        /// 单据管理-电放
        /// </summary>
        public string GetOpBlissueSurInsert(string strOPNAME, string strBSNO, string tbDate, string tbREMARK)
        {
            // Uses the same revive-or-insert scheme as GetOpBlissueInsert, for the release status.
            // A soft-deleted record is updated with the booking's MBLNO and ISSUETYPE, the
            // operator name, tbDate as OPTIME and tbREMARK. "1" and "2" report write, lookup or
            // exception failures as in GetOpBlissueInsert.
            string strError = "";
            bool sqlResult = false;

            string sql = "select * from op_blissue where BSNO='" + strBSNO.Trim() + "' and BLSTATUS='提单电放'";
            DataSet blissueResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (blissueResult.Tables[0].Rows.Count > 0)
                {
                    string strDElFLAG = blissueResult.Tables[0].Rows[0]["DElFLAG"].ToString().Trim();
                    if (strDElFLAG == "True")
                    {
                        sql = "select * from op_seae where BSNO='" + strBSNO.Trim() + "'";
                        blissueResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
                        if (blissueResult.Tables[0].Rows.Count > 0)
                        {
                            string strCORPID = strOPNAME;
                            strOPNAME = GetSHOWNAME(strOPNAME);
                            sql = "update op_blissue set BLNO='" + blissueResult.Tables[0].Rows[0]["MBLNO"].ToString().Trim() + "',ISSUETYPE='" + blissueResult.Tables[0].Rows[0]["ISSUETYPE"].ToString().Trim() + "',OPNAME='" + strOPNAME + "',OPTIME='" + tbDate + "',REMARK='" + tbREMARK + "',DElFLAG=0  where BSNO='" + blissueResult.Tables[0].Rows[0]["BSNO"].ToString().Trim() + "' and BLSTATUS='提单电放'";
                            sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);
                            if (!sqlResult)
                            {
                                strError = "1";
                                return strError;
                            }
                        }
                    }
                    else
                    {
                        // An active release record returns its BLNO, or "3" when that BLNO is
                        // blank, so the caller always receives a non-empty code for this case.
                        strError = blissueResult.Tables[0].Rows[0]["BLNO"].ToString().Trim();
                        if (strError == "")
                        {
                            strError = "3";
                        }
                        return strError;
                    }
                }
                else
                {
                    sql = "select * from op_seae where BSNO='" + strBSNO.Trim() + "'";
                    blissueResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
                    if (blissueResult.Tables[0].Rows.Count > 0)
                    {
                        string strCORPID = strOPNAME;
                        strOPNAME = GetSHOWNAME(strOPNAME);
                        // A new release record takes BLNO and ISSUETYPE from the booking, and
                        // OPTIME and REMARK from the caller.
                        sql = "insert into op_blissue(BSNO,BLNO,BLSTATUS,ISSUETYPE,OPNAME,OPTIME,REMARK) values('" + blissueResult.Tables[0].Rows[0]["BSNO"].ToString().Trim() + "','" + blissueResult.Tables[0].Rows[0]["MBLNO"].ToString().Trim() + "','提单电放','" + blissueResult.Tables[0].Rows[0]["ISSUETYPE"].ToString().Trim() + "','" + strOPNAME.Trim() + "','" + tbDate + "','" + tbREMARK + "')";
                        sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);
                        if (!sqlResult)
                        {
                            strError = "2";
                            return strError;
                        }
                    }
                    else
                    {
                        strError = "2";
                        return strError;
                    }
                }
            }
            catch
            {
                strError = "2";
            }

            return strError;
        }
        #endregion 单据管理-申请提单

        #endregion 更改提单编号

        #region 往来单位管理信息表数据访问
        /// <summary>
        /// 往来单位管理信息表取信息判断存在记录
        /// </summary>
        public DataSet GetInfoClient(string strGID)
        {
            // strGID is a condition fragment appended after "where 1=1 ", for example " and
            // GID='x'"; an empty string returns the whole table. Returns null when nothing
            // matches.
            string sql = "select * from info_client where 1=1 " + strGID;
            DataSet customerEntity = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (customerEntity.Tables[0].Rows.Count <= 0)
                {
                    customerEntity = null;
                }
            }
            catch
            {
                customerEntity = null;
            }
            return customerEntity;
        }
        /// <summary>
        /// 往来单位管理信息表插入信息
        /// </summary>
        public string GetInfoClientInsert(bool cbISSTOP, string hdcomboSALE, string hdcomboOP, string hdcomboDOC, string tbCODENAME, string tbSHORTNAME, string tbDESCRIPTION, string tbNAME, string tbEnFullName, string tbTEL, string tbFAX, string tbADDR, string tbEMAIL, string tbWEB, string ddlCustomAttributes1, string ddlCustomAttributes2, bool cbISCARRIER, bool cbISCONTROLLER, bool cbISYARD, bool cbISCUSTOM, bool cbISSHIPPER, bool cbISCONSIGNEE, bool cbISBOOKING, bool cbISAIRLINES, bool cbISWAREHOUSE, bool cbISEXPRESS, bool cbISAGENTCN, bool cbISAGENT, bool cbISTRUCK, bool cbISWHARF, bool cbISSHIPPINGAGENT, bool cbISINSURE, bool cbISLEASING, string tbREMARK, string strUserID, string strLEVEL, string tbLOGINNAME, string tbLOGINPASSWORD, string tbQQ, string tbMSN, string tbREGISTRATIONNO, string tbORDERNO, string tbUNITPRICE, bool cbISTRADINGAGENCY, bool cbISENTERP, bool cbISOTHER, string tbOTHERS, string tbCHIEF, string tbEDICODE)
        {
            string strError = "";
            // CORPID comes from the user's active company and OPNAME from the user's display name,
            // not from parameters. bool arguments are written as 'True' or 'False'. TEL and FAX
            // lose every "--", so a bare prefix such as "86--" is stored as "86".
            string strCORPID = GetCORPID(strUserID.Trim());
            string strSHOWNAME = GetSHOWNAME(strUserID.Trim());
            // BillRises1, BillRises2, RMBBillRises and USDBillRises are all seeded with
            // tbDESCRIPTION, so a new client starts with its description as every bill heading.
            string sqlText = "insert into info_client(ISSTOP,SALE,OP,DOC,CODENAME,SHORTNAME,DESCRIPTION,NAME,EnFullName,TEL,FAX,ADDR,EMAIL,WEB,CustomAttributes1,CustomAttributes2,ISCARRIER,ISCONTROLLER,ISYARD,ISCUSTOM,ISSHIPPER,ISCONSIGNEE,ISBOOKING,ISAIRLINES,ISWAREHOUSE,ISEXPRESS,ISAGENTCN,ISAGENT,ISTRUCK,ISWHARF,ISSHIPPINGAGENT,ISINSURE,ISLEASING,REMARK,CORPID,OPNAME,BillRises1,BillRises2,RMBBillRises,USDBillRises,[LEVEL],LOGINNAME,LOGINPASSWORD,QQ,MSN,REGISTRATIONNO,ORDERNO,UNITPRICE,ISTRADINGAGENCY,ISENTERP,ISOTHER,OTHERS,CHIEF,EDICODE) values('" + cbISSTOP + "','" + hdcomboSALE + "','" + hdcomboOP + "','" + hdcomboDOC + "','" + tbCODENAME + "','" + tbSHORTNAME + "','" + tbDESCRIPTION + "','" + tbNAME + "','" + tbEnFullName + "','" + tbTEL.Replace("--", "") + "','" + tbFAX.Replace("--", "") + "','" + tbADDR + "','" + tbEMAIL + "','" + tbWEB + "','" + ddlCustomAttributes1 + "','" + ddlCustomAttributes2 + "','" + cbISCARRIER + "','" + cbISCONTROLLER + "','" + cbISYARD + "','" + cbISCUSTOM + "','" + cbISSHIPPER + "','" + cbISCONSIGNEE + "','" + cbISBOOKING + "','" + cbISAIRLINES + "','" + cbISWAREHOUSE + "','" + cbISEXPRESS + "','" + cbISAGENTCN + "','" + cbISAGENT + "','" + cbISTRUCK + "','" + cbISWHARF + "','" + cbISSHIPPINGAGENT + "','" + cbISINSURE + "','" + cbISLEASING + "','" + tbREMARK + "','" + strCORPID + "','" + strSHOWNAME + "','" + tbDESCRIPTION + "','" + tbDESCRIPTION + "','" + tbDESCRIPTION + "','" + tbDESCRIPTION + "','" + strLEVEL + "','" + tbLOGINNAME + "','" + tbLOGINPASSWORD + "','" + tbQQ + "','" + tbMSN + "','" + tbREGISTRATIONNO + "','" + tbORDERNO + "','" + tbUNITPRICE + "','" + cbISTRADINGAGENCY + "','" + cbISENTERP + "','" + cbISOTHER + "','" + tbOTHERS + "','" + tbCHIEF + "','" + tbEDICODE + "')";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            if (!sqlResult)
            {
                strError = "往来单位管理信息表info_client插入操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 往来单位管理信息表更新信息(基本)
        /// </summary>
        public string GetInfoClientUpdate(string strGid, bool cbISSTOP, string hdcomboSALE, string hdcomboOP, string hdcomboDOC, string tbCODENAME, string tbSHORTNAME, string tbDESCRIPTION, string tbNAME, string tbEnFullName, string tbTEL, string tbFAX, string tbADDR, string tbEMAIL, string tbWEB, string ddlCustomAttributes1, string ddlCustomAttributes2, bool cbISCARRIER, bool cbISCONTROLLER, bool cbISYARD, bool cbISCUSTOM, bool cbISSHIPPER, bool cbISCONSIGNEE, bool cbISBOOKING, bool cbISAIRLINES, bool cbISWAREHOUSE, bool cbISEXPRESS, bool cbISAGENTCN, bool cbISAGENT, bool cbISTRUCK, bool cbISWHARF, bool cbISSHIPPINGAGENT, bool cbISINSURE, bool cbISLEASING, string tbREMARK, string strUserID, string hdRises, string strLEVEL, string tbLOGINNAME, string tbLOGINPASSWORD, string tbQQ, string tbMSN, string tbREGISTRATIONNO, string tbORDERNO, string tbUNITPRICE, bool cbISTRADINGAGENCY, bool cbISENTERP, bool cbISOTHER, string tbOTHERS, string tbCHIEF, string tbEDICODE)
        {
            string strError = "";
            // Updates by Gid and stamps MODIFIEDUSER and MODIFIEDTIME. CORPID and OPNAME keep the
            // values set at insert. The "--" removal on TEL and FAX matches the insert.
            string sqlText = "update info_client set ISSTOP='" + cbISSTOP + "',SALE='" + hdcomboSALE + "',OP='" + hdcomboOP + "',DOC='" + hdcomboDOC + "',CODENAME='" + tbCODENAME + "',SHORTNAME='" + tbSHORTNAME + "',DESCRIPTION='" + tbDESCRIPTION + "',NAME='" + tbNAME + "',EnFullName='" + tbEnFullName + "',TEL='" + tbTEL.Replace("--", "") + "',FAX='" + tbFAX.Replace("--", "") + "',ADDR='" + tbADDR + "',EMAIL='" + tbEMAIL + "',WEB='" + tbWEB + "',CustomAttributes1='" + ddlCustomAttributes1 + "',CustomAttributes2='" + ddlCustomAttributes2 + "',ISCARRIER='" + cbISCARRIER + "',ISCONTROLLER='" + cbISCONTROLLER + "',ISYARD='" + cbISYARD + "',ISCUSTOM='" + cbISCUSTOM + "',ISSHIPPER='" + cbISSHIPPER + "',ISCONSIGNEE='" + cbISCONSIGNEE + "',ISBOOKING='" + cbISBOOKING + "',ISAIRLINES='" + cbISAIRLINES + "',ISWAREHOUSE='" + cbISWAREHOUSE + "',ISEXPRESS='" + cbISEXPRESS + "',ISAGENTCN='" + cbISAGENTCN + "',ISAGENT='" + cbISAGENT + "',ISTRUCK='" + cbISTRUCK + "',ISWHARF='" + cbISWHARF + "',ISSHIPPINGAGENT='" + cbISSHIPPINGAGENT + "',ISINSURE='" + cbISINSURE + "',ISLEASING='" + cbISLEASING + "',REMARK='" + tbREMARK + "',[LEVEL]='" + strLEVEL + "',LOGINNAME='" + tbLOGINNAME + "',LOGINPASSWORD='" + tbLOGINPASSWORD + "',QQ='" + tbQQ + "',MSN='" + tbMSN + "',REGISTRATIONNO='" + tbREGISTRATIONNO + "',ORDERNO='" + tbORDERNO + "',UNITPRICE='" + tbUNITPRICE + "',MODIFIEDUSER='" + strUserID + "',ISTRADINGAGENCY='" + cbISTRADINGAGENCY + "',ISENTERP='" + cbISENTERP + "',ISOTHER='" + cbISOTHER + "',OTHERS='" + tbOTHERS + "',CHIEF='" + tbCHIEF + "',MODIFIEDTIME=getdate(),EDICODE='" + tbEDICODE + "' where Gid='" + strGid + "'";
            // hdRises "1" selects a variant that also resets the four bill-heading columns to
            // tbDESCRIPTION, as the insert does.
            if (hdRises.Trim().Equals("1"))
            {
                sqlText = "update info_client set ISSTOP='" + cbISSTOP + "',SALE='" + hdcomboSALE + "',OP='" + hdcomboOP + "',DOC='" + hdcomboDOC + "',CODENAME='" + tbCODENAME + "',SHORTNAME='" + tbSHORTNAME + "',DESCRIPTION='" + tbDESCRIPTION + "',NAME='" + tbNAME + "',EnFullName='" + tbEnFullName + "',TEL='" + tbTEL.Replace("--", "") + "',FAX='" + tbFAX.Replace("--", "") + "',ADDR='" + tbADDR + "',EMAIL='" + tbEMAIL + "',WEB='" + tbWEB + "',CustomAttributes1='" + ddlCustomAttributes1 + "',CustomAttributes2='" + ddlCustomAttributes2 + "',ISCARRIER='" + cbISCARRIER + "',ISCONTROLLER='" + cbISCONTROLLER + "',ISYARD='" + cbISYARD + "',ISCUSTOM='" + cbISCUSTOM + "',ISSHIPPER='" + cbISSHIPPER + "',ISCONSIGNEE='" + cbISCONSIGNEE + "',ISBOOKING='" + cbISBOOKING + "',ISAIRLINES='" + cbISAIRLINES + "',ISWAREHOUSE='" + cbISWAREHOUSE + "',ISEXPRESS='" + cbISEXPRESS + "',ISAGENTCN='" + cbISAGENTCN + "',ISAGENT='" + cbISAGENT + "',ISTRUCK='" + cbISTRUCK + "',ISWHARF='" + cbISWHARF + "',ISSHIPPINGAGENT='" + cbISSHIPPINGAGENT + "',REMARK='" + tbREMARK + "',BillRises1='" + tbDESCRIPTION + "',BillRises2='" + tbDESCRIPTION + "',RMBBillRises='" + tbDESCRIPTION + "',USDBillRises='" + tbDESCRIPTION + "',[LEVEL]='" + strLEVEL + "',LOGINNAME='" + tbLOGINNAME + "',LOGINPASSWORD='" + tbLOGINPASSWORD + "',QQ='" + tbQQ + "',MSN='" + tbMSN + "',REGISTRATIONNO='" + tbREGISTRATIONNO + "',ORDERNO='" + tbORDERNO + "',UNITPRICE='" + tbUNITPRICE + "',MODIFIEDUSER='" + strUserID + "',ISTRADINGAGENCY='" + cbISTRADINGAGENCY + "',ISENTERP='" + cbISENTERP + "',ISOTHER='" + cbISOTHER + "',OTHERS='" + tbOTHERS + "',CHIEF='" + tbCHIEF + "',MODIFIEDTIME=getdate(),EDICODE='" + tbEDICODE + "' where Gid='" + strGid + "'";
            }
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            if (!sqlResult)
            {
                strError = "往来单位管理表信息表info_client更新操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 往来单位管理信息表删除信息(基本)
        /// </summary>
        public string GetInfoClientDel(string strGid, string strUserID)
        {
            string strError = "";
            // strGid is a condition fragment appended after where 1=1, as in GetInfoClient, so the
            // caller writes the full condition, for example " and GID='x'".
            string sqlText = "delete from info_client where 1=1 " + strGid;
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            if (!sqlResult)
            {
                strError = "往来单位管理表信息表info_client删除操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 往来单位管理信息更新信息(财务选项卡)
        /// </summary>
        public string GetInfoClientFinancialUpdate(string strGid, string tbBillRises1, string tbBillRises2, string tbRMBBank, string tbRMBOnlineNO, string tbRMBAccount, string tbUSDBank, string tbUSDOnlineNO, string tbUSDAccount, string tbRMBBillRises, string tbUSDBillRises, string tbFARCODE, string tbFAPCODE, string tbRMBMaxAmountCredit, string tbUSDMaxAmountCredit, string tbMaxAmountCredit, string ddlSTLNAME, string tbUSDExchangeRate, string tbSTLDATE, string tbSTLFIRSTHALFDATE, string tbSTLMIDDLEDATE, string tbSTLDATEPJ, string strUserID)
        {
            string strError = "";
            // tbBillRises2 is written to TAXNO, not to BillRises2. Every value, including credit
            // limits, the exchange rate and the settlement days, is stored as quoted text.
            // GetEditSeaeAdjustETD later reads STLNAME and the STL day columns written here to
            // compute settlement dates.
            string sqlText = "update info_client set BillRises1='" + tbBillRises1 + "',TAXNO='" + tbBillRises2 + "',RMBBank='" + tbRMBBank + "',RMBOnlineNO='" + tbRMBOnlineNO + "',RMBAccount='" + tbRMBAccount + "',USDBank='" + tbUSDBank + "',USDOnlineNO='" + tbUSDOnlineNO + "',USDAccount='" + tbUSDAccount + "',RMBBillRises='" + tbRMBBillRises + "',USDBillRises='" + tbUSDBillRises + "',FARCODE='" + tbFARCODE + "',FAPCODE='" + tbFAPCODE + "',RMBMaxAmountCredit='" + tbRMBMaxAmountCredit + "',USDMaxAmountCredit='" + tbUSDMaxAmountCredit + "',MaxAmountCredit='" + tbMaxAmountCredit + "',STLNAME='" + ddlSTLNAME + "',USDExchangeRate='" + tbUSDExchangeRate + "',STLDATE='" + tbSTLDATE + "',STLFIRSTHALFDATE='" + tbSTLFIRSTHALFDATE + "',STLMIDDLEDATE='" + tbSTLMIDDLEDATE + "',STLDATEPJ='" + tbSTLDATEPJ + "' where Gid='" + strGid + "'";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            if (!sqlResult)
            {
                strError = "往来单位管理表信息表info_client财务更新操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        #endregion

        #region 往来单位收发人维护信息表数据访问
        /// <summary>
        /// 往来单位收发人维护信息表取数据
        /// </summary>
        public DataSet GetInfoShipper(string codename)
        {
            // The CASE adds shippertypeName for types 1 to 4; any other type leaves it NULL.
            // codename is trimmed, and results are ordered by shipperID.
            string sql = "select *,shippertypeName=(case shippertype when 1 then '收货人' when 2 then '发货人' when 3 then '通知人' when 4 then '代理人' end) from info_shipper where codename='" + codename.Trim() + "' order by shipperID";
            DataSet customerEntity = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (customerEntity.Tables[0].Rows.Count <= 0)
                {
                    customerEntity = null;
                }
            }
            catch
            {
                customerEntity = null;
            }
            return customerEntity;
        }
        /// <summary>
        /// 往来单位收发人维护信息表取数据(赋SQL)
        /// </summary>
        public DataSet GetInfoShipperSQL(string strSQL)
        {
            // strSQL is appended after "where 1=1 ", so it must begin with AND or another clause.
            // Returns null when nothing matches.
            string sql = "select * from info_shipper where 1=1 " + strSQL;
            DataSet customerEntity = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (customerEntity.Tables[0].Rows.Count <= 0)
                {
                    customerEntity = null;
                }
            }
            catch
            {
                customerEntity = null;
            }
            return customerEntity;
        }
        /// <summary>
        /// 往来单位收发人维护信息表插入
        /// </summary>
        public string GetInfoShipperInsert(string strcodename, string tbshipperID, string tbSHORTNAME, int RadioButtonList1, string tbshipperdetail, string strUserID, string loadaddress, string deliveraddress, bool cbISPUBLIC)
        {
            string strError = "";
            // RadioButtonList1 is the numeric shipper type (1 to 4, matching GetInfoShipper's
            // CASE) and goes in unquoted. cbISPUBLIC is stored as 'True' or 'False'.
            string sqlText = "insert into info_shipper(codename,shipperID,SHORTNAME,shippertype,shipperdetail,LOADADDRESS,DELIVERADDRESS,ISPUBLIC) values('" + strcodename + "','" + tbshipperID + "','" + tbSHORTNAME + "'," + RadioButtonList1 + ",'" + tbshipperdetail + "','" + loadaddress + "','" + deliveraddress + "','" + cbISPUBLIC + "')";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            if (!sqlResult)
            {
                strError = "收发货人信息维护表info_shipper插入操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 往来单位收发人维护信息表更新
        /// </summary>
        public string GetInfoShipperUpdate(string strcodename, string tbshipperID, string tbSHORTNAME, int RadioButtonList1, string tbshipperdetail, string tbshipperID2, string strUserID, string loadaddress, string deliveraddress, bool cbISPUBLIC)
        {
            string strError = "";
            // Rows are found by codename and the old id tbshipperID2, so the same statement can
            // change shipperID itself to tbshipperID.
            string sqlText = "update info_shipper set shipperID='" + tbshipperID + "',SHORTNAME='" + tbSHORTNAME + "',shippertype='" + RadioButtonList1 + "',shipperdetail='" + tbshipperdetail + "',LOADADDRESS='" + loadaddress + "',DELIVERADDRESS='" + deliveraddress + "',ISPUBLIC='" + cbISPUBLIC + "' where codename='" + strcodename + "' and shipperID='" + tbshipperID2 + "'";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            if (!sqlResult)
            {
                strError = "收发货人信息维护表info_shipper更新操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 往来单位收发人维护信息表删除
        /// </summary>
        public string GetInfoShipperDel(string strshipperID, string strUserID)
        {
            string strError = "";
            // Removes by shipperID alone, across every codename that uses that id.
            string sqlText = "delete from info_shipper where shipperID='" + strshipperID + "'";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            if (!sqlResult)
            {
                strError = "收发货人信息维护表info_shipper删除操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        #endregion

        #region 行为表数据访问
        /// <summary>
        /// 行为表取数据
        /// </summary>
        public DataSet GetActionSQL(string strSQL)
        {
            // Always restricted to STATE=0. strSQL adds further conditions or an ORDER BY after
            // that. Returns null when no action matches.
            string sql = "select * from action where 1=1 and STATE=0 " + strSQL;
            DataSet customerEntity = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (customerEntity.Tables[0].Rows.Count <= 0)
                {
                    customerEntity = null;
                }
            }
            catch
            {
                customerEntity = null;
            }
            return customerEntity;
        }
        /// <summary>
        /// 行为表取数据(插入数据)
        /// </summary>
        public string GetUserActionInsert(string USERID, string ACTIONID, string strUserID)
        {
            string strError = "";
            bool sqlResult = false;
            // Adds one row per user and action, with the acting user recorded as both creator and
            // modifier.
            string sql = "insert into user_action(ACTIONID,USERID,CREATEUSER,MODIFIEDUSER) values('" + ACTIONID + "','" + USERID + "','" + strUserID + "','" + strUserID + "')";
            sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);
            if (!sqlResult)
            {
                strError = "用户、行为关联表user_action信息插入操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 行为表取数据(删除数据)
        /// </summary>
        public string GetUserActionDel(string USERID, string strUserID)
        {
            string strError = "";
            bool sqlResult = false;
            // Removes every action of USERID in one statement. Re-adding a set means calling
            // GetUserActionInsert once per action afterwards.
            string sql = "delete from user_action where USERID='" + USERID + "'";
            sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sql);
            if (!sqlResult)
            {
                strError = "用户、行为关联表user_action信息删除操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        #endregion

        #region 往来单位联系人-禁用
        /// <summary>
        /// 往来单位联系人从表info_client_contact
        /// </summary>
        public string GetInfoClientContactDel(string strGid, string strUserID)
        {
            string strError = "";
            // Soft delete: the contact row stays and ISDELETED becomes 1.
            string sqlText = "update info_client_contact set ISDELETED=1 where Gid='" + strGid + "'";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            if (!sqlResult)
            {
                strError = "客户联系人信息从表info_client_contact删除操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        #endregion

        #region 往来单位联系人
        /// <summary>
        /// 往来单位联系人从表info_client_contact插入
        /// </summary>
        public string GetInfoClientInsertContact(string strGID, string LINKID, bool cbISSTOP, bool cbISFINANCIALSTAFF, bool cbISOPERATOR, bool cbISSALEMAN, bool cbISOTHER, string tbCODENAME, string tbSHOWNAME, string tbTEL, string tbFAX, string tbMOBILE, string tbADDR, string tbEMAIL, string tbREMARK, string strUserID, string tbBIRTHDAY, string tbANNIVERSARY1, string tbAREMARK1, string tbANNIVERSARY2, string tbAREMARK2, bool cbBIRTHDAY, bool cbANNIVERSARY1, bool cbANNIVERSARY2, int iBIRTHDAYDAY, int iANNIVERSARYDAY1, int iANNIVERSARYDAY2, string tbJOB, string rblSEX, string tbAGE, string ddlMARRY, string tbCHILDREN, string tbHOBBIES)
        {
            string strError = "";
            // The column list is fixed, so values must be appended in exactly that order. The date
            // columns are added one by one below because a blank date has to become an unquoted
            // null.
            string sqlText = "insert into info_client_contact(GID,LINKID,ISSTOP,ISFINANCIALSTAFF,ISOPERATOR,ISSALEMAN,ISOTHER,CODENAME,SHOWNAME,TEL,FAX,MOBILE,ADDR,EMAIL,REMARK,MODIFIEDUSER,CREATEUSER,BIRTHDAY,ANNIVERSARY1,AREMARK1,ANNIVERSARY2,AREMARK2,ISBIRTHDAY,ISANNIVERSARY1,ISANNIVERSARY2,BIRTHDAYDAY,ANNIVERSARYDAY1,ANNIVERSARYDAY2,JOB, SEX, AGE, MARRY, CHILDREN, HOBBIES) values('" + strGID + "','" + LINKID + "','" + cbISSTOP + "','" + cbISFINANCIALSTAFF + "','" + cbISOPERATOR + "','" + cbISSALEMAN + "','" + cbISOTHER + "','" + tbCODENAME + "','" + tbSHOWNAME + "','" + tbTEL + "','" + tbFAX + "','" + tbMOBILE + "','" + tbADDR + "','" + tbEMAIL + "','" + tbREMARK + "','" + strUserID + "','" + strUserID + "'";
            if (tbBIRTHDAY.Trim() == "")
            {
                sqlText = sqlText + ",null";
            }
            else
            {
                sqlText = sqlText + ",'" + tbBIRTHDAY + "'";
            }
            if (tbANNIVERSARY1.Trim() == "")
            {
                sqlText = sqlText + ",null";
            }
            else
            {
                sqlText = sqlText + ",'" + tbANNIVERSARY1 + "'";
            }
            // AREMARK1 sits between the two anniversary dates in the column list, so it is
            // appended here, before the second date.
            sqlText = sqlText + ",'" + tbAREMARK1 + "'";
            if (tbANNIVERSARY2.Trim() == "")
            {
                sqlText = sqlText + ",null";
            }
            else
            {
                sqlText = sqlText + ",'" + tbANNIVERSARY2 + "'";
            }
            // Closes the value list: the three reminder flags as 'True' or 'False', the three
            // reminder day counts as bare integers, then the personal fields as text.
            sqlText = sqlText + ",'" + tbAREMARK2 + "','" + cbBIRTHDAY + "','" + cbANNIVERSARY1 + "','" + cbANNIVERSARY2 + "'," + iBIRTHDAYDAY + "," + iANNIVERSARYDAY1 + "," + iANNIVERSARYDAY2 + ",'" + tbJOB + "','" + rblSEX + "','" + tbAGE + "','" + ddlMARRY + "','" + tbCHILDREN + "','" + tbHOBBIES + "')";

            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            if (!sqlResult)
            {
                strError = "客户联系人信息从表info_client_contact插入操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 往来单位联系人从表info_client_contact更新
        /// </summary>
        public string GetInfoClientUpdateContact(string LINKID, string strGid, bool cbISSTOP, bool cbISFINANCIALSTAFF, bool cbISOPERATOR, bool cbISSALEMAN, bool cbISOTHER, string tbCODENAME, string tbSHOWNAME, string tbTEL, string tbFAX, string tbMOBILE, string tbADDR, string tbEMAIL, string tbREMARK, string strUserID, string tbBIRTHDAY, string tbANNIVERSARY1, string tbAREMARK1, string tbANNIVERSARY2, string tbAREMARK2, bool cbBIRTHDAY, bool cbANNIVERSARY1, bool cbANNIVERSARY2, int iBIRTHDAYDAY, int iANNIVERSARYDAY1, int iANNIVERSARYDAY2, string tbJOB, string rblSEX, string tbAGE, string ddlMARRY, string tbCHILDREN, string tbHOBBIES)
        {
            string strError = "";
            // Built in pieces: a blank birthday, anniversary or anniversary remark is left out of
            // SET, so blanking that field on the form keeps the stored value rather than clearing
            // it.
            string sqlText = "update info_client_contact set ISSTOP='" + cbISSTOP + "',ISFINANCIALSTAFF='" + cbISFINANCIALSTAFF + "',ISOPERATOR='" + cbISOPERATOR + "',ISSALEMAN='" + cbISSALEMAN + "',ISOTHER='" + cbISOTHER + "',CODENAME='" + tbCODENAME + "',SHOWNAME='" + tbSHOWNAME + "',TEL='" + tbTEL + "',FAX='" + tbFAX + "',MOBILE='" + tbMOBILE + "',ADDR='" + tbADDR + "',EMAIL='" + tbEMAIL + "',MODIFIEDTIME=getdate(),REMARK='" + tbREMARK + "',MODIFIEDUSER='" + strUserID + "'";
            if (tbBIRTHDAY.Trim() != "")
            {
                sqlText = sqlText + ",BIRTHDAY='" + tbBIRTHDAY + "'";
            }
            if (tbANNIVERSARY1.Trim() != "")
            {
                sqlText = sqlText + ",ANNIVERSARY1='" + tbANNIVERSARY1 + "'";
            }
            if (tbAREMARK1.Trim() != "")
            {
                sqlText = sqlText + ",AREMARK1='" + tbAREMARK1 + "'";
            }
            if (tbANNIVERSARY2.Trim() != "")
            {
                sqlText = sqlText + ",ANNIVERSARY2='" + tbANNIVERSARY2 + "'";
            }
            if (tbAREMARK2.Trim() != "")
            {
                sqlText = sqlText + ",AREMARK2='" + tbAREMARK2 + "'";
            }
            sqlText = sqlText + ",ISBIRTHDAY='" + cbBIRTHDAY + "',ISANNIVERSARY1='" + cbANNIVERSARY1 + "',ISANNIVERSARY2='" + cbANNIVERSARY2 + "',BIRTHDAYDAY=" + iBIRTHDAYDAY + ",ANNIVERSARYDAY1=" + iANNIVERSARYDAY1 + ",ANNIVERSARYDAY2=" + iANNIVERSARYDAY2 + ",JOB='" + tbJOB + "', SEX='" + rblSEX + "', AGE='" + tbAGE + "', MARRY='" + ddlMARRY + "', CHILDREN='" + tbCHILDREN + "', HOBBIES='" + tbHOBBIES + "'";
            // The row must match both Gid and LINKID, so a contact is updated only under the
            // client it is linked to.
            sqlText = sqlText + " where Gid='" + strGid + "' and LINKID='" + LINKID + "'";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            if (!sqlResult)
            {
                strError = "客户联系人信息从表info_client_contact更新操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        #endregion

        #region 编码规则设置
        /// <summary>
        /// 编码规则设置插入
        /// </summary>
        public string GetCodeRuleInsert(string ddlRULENAME, string tbRULECONTENT, string ddlRULEDATE, string ddlRULEYEAR, string tbRULENOLENGTH, bool cbISSTARTUSING, bool cbISALLOWEDITS, bool cbISCLEAREDINEARLY, bool cbISCOMPANY, bool cbISDEPT, string strUserID, int iRULETYPE, string tbRULENOSTART)
        {
            // Stores a numbering rule that getCodeRule reads later. RULEDATE picks the date
            // source, RULEYEAR "2" or "4" sets the year width, ISCLEAREDINEARLY adds the month,
            // ISCOMPANY and ISDEPT fill the placeholders in RULECONTENT, and RULENOLENGTH sets the
            // serial width. iRULETYPE is numeric and unquoted, and both timestamps use getdate().
            string sqlText = "insert into code_rule(RULENAME,RULECONTENT,RULEDATE,RULEYEAR,RULENOLENGTH,ISSTARTUSING,ISALLOWEDITS,ISCLEAREDINEARLY,ISCOMPANY,ISDEPT,CREATEUSER,MODIFIEDUSER,RULETYPE,RULENOSTART,CREATETIME,MODIFIEDTIME) values('" + ddlRULENAME + "','" + tbRULECONTENT + "','" + ddlRULEDATE + "','" + ddlRULEYEAR + "','" + tbRULENOLENGTH + "','" + cbISSTARTUSING + "','" + cbISALLOWEDITS + "','" + cbISCLEAREDINEARLY + "','" + cbISCOMPANY + "','" + cbISDEPT + "','" + strUserID + "','" + strUserID + "'," + iRULETYPE + ",'" + tbRULENOSTART + "',getdate(),getdate())";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            string strError = "";
            if (!sqlResult)
            {
                strError = "编码规则设置插入code_rule操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }

        /// <summary>
        /// 编码规则设置更新
        /// </summary>
        public string GetCodeRuleUpdate(string hdGID, string ddlRULENAME, string tbRULECONTENT, string ddlRULEDATE, string ddlRULEYEAR, string tbRULENOLENGTH, bool cbISSTARTUSING, bool cbISALLOWEDITS, bool cbISCLEAREDINEARLY, bool cbISCOMPANY, bool cbISDEPT, string strUserID, int iRULETYPE, string tbRULENOSTART)
        {
            // Updates the rule by GID with the same field meanings as the insert, and refreshes
            // MODIFIEDUSER and MODIFIEDTIME.
            string sqlText = "update code_rule set RULENAME='" + ddlRULENAME + "',RULECONTENT='" + tbRULECONTENT + "',RULEDATE='" + ddlRULEDATE + "',RULEYEAR='" + ddlRULEYEAR + "',RULENOLENGTH='" + tbRULENOLENGTH + "',ISSTARTUSING='" + cbISSTARTUSING + "',ISALLOWEDITS='" + cbISALLOWEDITS + "',ISCLEAREDINEARLY='" + cbISCLEAREDINEARLY + "',ISCOMPANY='" + cbISCOMPANY + "',ISDEPT='" + cbISDEPT + "',MODIFIEDUSER='" + strUserID + "',MODIFIEDTIME=getdate(),RULETYPE=" + iRULETYPE + ",RULENOSTART='" + tbRULENOSTART + "' where GID='" + hdGID + "'";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            string strError = "";
            if (!sqlResult)
            {
                strError = "编码规则设置更新code_rule操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        #endregion

        #region 分公司海运出口默认值
        /// <summary>
        /// 分公司海运出口默认值插入
        /// </summary>
        public string GetSubcompSeaeDefInsert(string hd_comboSubCompanyID, string hd_comboPORTLOADID, string hd_comboPORTLOAD, string hd_comboBLFRT, string hd_comboSERVICE, string strUserID, string kgs, bool ISCGOL, bool ISADVANCE)
        {
            // Stores the default export values for branch company CORPID. kgs is trimmed, and the
            // two flags are stored as 'True' or 'False'.
            string sqlText = "insert into subcomp_seae_def(CORPID,PORTLOADID,PORTLOAD,BLFRT,SERVICE,KGS,ISCGOL,ISADVANCE) values('" + hd_comboSubCompanyID + "','" + hd_comboPORTLOADID + "','" + hd_comboPORTLOAD + "','" + hd_comboBLFRT + "','" + hd_comboSERVICE + "','" + kgs.Trim() + "','" + ISCGOL + "','" + ISADVANCE + "')";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            string strError = "";
            if (!sqlResult)
            {
                strError = "分公司海运出口默认值插入subcomp_seae_def操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }

        /// <summary>
        /// 分公司海运出口默认值更新
        /// </summary>
        public string GetSubcompSeaeDefUpdate(string strGID, string hd_comboSubCompanyID, string hd_comboPORTLOADID, string hd_comboPORTLOAD, string hd_comboBLFRT, string hd_comboSERVICE, string strUserID, string kgs, bool ISCGOL, bool ISADVANCE)
        {
            // Matches on both GID and CORPID, so the row is updated only when it belongs to the
            // given company.
            string sqlText = "update subcomp_seae_def set PORTLOADID='" + hd_comboPORTLOADID + "',PORTLOAD='" + hd_comboPORTLOAD + "',BLFRT='" + hd_comboBLFRT + "',SERVICE='" + hd_comboSERVICE + "',KGS='" + kgs.Trim() + "',ISCGOL='" + ISCGOL + "',ISADVANCE='" + ISADVANCE + "' where GID='" + strGID + "' and CORPID='" + hd_comboSubCompanyID + "'";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            string strError = "";
            if (!sqlResult)
            {
                strError = "分公司海运出口默认值更新subcomp_seae_def操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        #endregion

        #region  权限范围
        /// <summary>
        /// 插入权限范围
        /// </summary>
        public string GetUserAuthorityRangeInsert(string USERID, string AUTHORITYID, string VISIBLERANGE, string OPERATERANGE, string strUserID)
        {
            // Adds the visible and operable range of one authority for one user. The acting user
            // is recorded as creator and modifier.
            string sqlText = "insert into user_authority_range(USERID,AUTHORITYID,VISIBLERANGE,OPERATERANGE,CREATEUSER,MODIFIEDUSER) values('" + USERID + "','" + AUTHORITYID + "','" + VISIBLERANGE + "','" + OPERATERANGE + "','" + strUserID + "','" + strUserID + "')";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            string strError = "";
            if (!sqlResult)
            {
                strError = "插入权限范围user_authority_range操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 权限范围权限更新
        /// </summary>
        public string GetUserAuthorityRangeUpdate(string USERID, string AUTHORITYID, string VISIBLERANGE, string OPERATERANGE, string strUserID)
        {
            // The row is identified by the pair USERID and AUTHORITYID. Only the two ranges and
            // the modification stamp change.
            string sqlText = "update user_authority_range set VISIBLERANGE='" + VISIBLERANGE + "',OPERATERANGE='" + OPERATERANGE + "',MODIFIEDUSER='" + strUserID + "',MODIFIEDTIME=getdate() where USERID='" + USERID + "' and AUTHORITYID='" + AUTHORITYID + "'";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            string strError = "";
            if (!sqlResult)
            {
                strError = "权限范围更新user_authority_range操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        #endregion

        #region 海关报关信息
        /// <summary>
        /// 海关报关信息插入
        /// </summary>
        public string GetOpMsgBgInsert(string BSNO, string MBLNO, string VESSEL, string VOYNO, string CUSTOMNO, Int32 RELEASEPKGS, System.DateTime RELEASEDATE, decimal NET, decimal KGS, System.DateTime IMPORTTIME, string SEAETYPE, string DISPORTTYPE, string strUserID)
        {
            // Keeps one customs-declaration row per booking by deleting the existing op_msg_bg
            // rows for BSNO before inserting. The delete's result is not used; only the insert
            // decides the return value. Numbers and dates are embedded as quoted text produced by
            // ToString.
            string sqlText = "delete from op_msg_bg where BSNO='" + BSNO + "'";
            bool booleanResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);

            sqlText = "insert into op_msg_bg(BSNO,MBLNO,VESSEL,VOYNO,CUSTOMNO,RELEASEPKGS,RELEASEDATE,NET,KGS,IMPORTTIME,SEAETYPE,DISPORTTYPE,CREATEUSER) values('" + BSNO + "','" + MBLNO + "','" + VESSEL + "','" + VOYNO + "','" + CUSTOMNO + "','" + RELEASEPKGS + "','" + RELEASEDATE + "','" + NET + "','" + KGS + "','" + IMPORTTIME + "','" + SEAETYPE + "','" + DISPORTTYPE + "','" + strUserID + "')";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            string strError = "";
            if (!sqlResult)
            {
                strError = "海关报关信息查看op_msg_bg操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 海关运抵报告信息插入
        /// </summary>
        public string GetOpMsgYdbgInsert(string BSNO, string MBLNO, string HBLNO, string VESSEL, string VOYNO, string CNTNO, System.DateTime DATEOFENTRY, System.DateTime SENDDATE, System.DateTime RECEIPTDATE, string RECEIPTTYPE, string RECEIPTINFO, string DISPORTTYPE, string strUserID)
        {
            // Same delete-then-insert pattern for the arrival report in op_msg_ydbg, again keyed
            // by BSNO. The three dates are embedded as quoted ToString text.
            string sqlText = "delete from op_msg_ydbg where BSNO='" + BSNO + "'";
            bool booleanResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);

            sqlText = "insert into op_msg_ydbg(BSNO,MBLNO,HBLNO,VESSEL,VOYNO,CNTNO,DATEOFENTRY,SENDDATE,RECEIPTDATE,RECEIPTTYPE,RECEIPTINFO,DISPORTTYPE,CREATEUSER) values('" + BSNO + "','" + MBLNO + "','" + HBLNO + "','" + VESSEL + "','" + VOYNO + "','" + CNTNO + "','" + DATEOFENTRY + "','" + SENDDATE + "','" + RECEIPTDATE + "','" + RECEIPTTYPE + "','" + RECEIPTINFO + "','" + DISPORTTYPE + "','" + strUserID + "')";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            string strError = "";
            if (!sqlResult)
            {
                strError = "海关运抵报告查看op_msg_ydbg操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        #endregion

        #region  保存搜索船公司运价输入记录(Web菜单)
        /// <summary>
        /// 保存搜索船公司运价输入记录(Web菜单)
        /// </summary>
        public bool GetEBPricequeryListLOG(string strSel, string strUserID, string strCORPID)
        {
            // strSel must hold the first six values, quoted and comma-separated, for PODLOAD,
            // PORTDISCHARGE, CARRIER, LANE, DESTINATION and TYPE. The method appends the user,
            // getdate() and the trimmed company id. SqlHelper's bool is returned directly.
            string sqlText = "insert into [crm_price_carrier_log](PODLOAD,PORTDISCHARGE,CARRIER,LANE,DESTINATION,TYPE,CREATEUSER,LOGTIME,CORPID) values(" + strSel + " ,'" + strUserID + "',getdate(),'" + strCORPID.Trim() + "')";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            return sqlResult;
        }
        #endregion

        #region 往来单位注册登记
        /// <summary>
        /// 往来单位注册登记插入
        /// </summary>
        public string GetClientSignInInsert(string tbLOGINNAME, string tbLOGINPASSWORD, string tbDESCRIPTION, string tbEMAIL, string tbTEL, string tbADDR, string tbMSN, string tbQQ, string tbSALE)
        {
            string strError = "";
            // Every text field has its single quotes doubled before it is placed in a quoted
            // literal, so a value such as a'b is stored exactly as typed.
            tbLOGINNAME = tbLOGINNAME.Replace("'", "''");
            tbLOGINPASSWORD = tbLOGINPASSWORD.Replace("'", "''");
            tbDESCRIPTION = tbDESCRIPTION.Replace("'", "''");
            tbEMAIL = tbEMAIL.Replace("'", "''");
            tbTEL = tbTEL.Replace("'", "''");
            tbADDR = tbADDR.Replace("'", "''");
            tbMSN = tbMSN.Replace("'", "''");
            tbQQ = tbQQ.Replace("'", "''");
            tbSALE = tbSALE.Replace("'", "''");
            // A pending, unaudited registration (ISAUDIT=0) with the same login name blocks a
            // second one. GetAllSQL returns null when there is none, and the Rows.Count test below
            // repeats that check.
            DataSet companyResult = GetAllSQL("select * from eb_custreg where loginname='" + tbLOGINNAME + "' and ISAUDIT=0");
            if (companyResult != null)
            {
                if (companyResult.Tables[0].Rows.Count > 0)
                {
                    strError = "此信息已注册，请等待审核！";
                    return strError;
                }
            }
            // CLIENTGID and AUDITOPERATOR start empty, and the login name is recorded as creator
            // and modifier.
            string sqlText = "insert into eb_custreg(CLIENTGID,LOGINNAME,LOGINPASSWORD,DESCRIPTION,EMAIL,TEL,ADDR,MSN,QQ,SALE,AUDITOPERATOR,CREATEUSER,MODIFIEDUSER) values('','" + tbLOGINNAME + "','" + tbLOGINPASSWORD + "','" + tbDESCRIPTION + "','" + tbEMAIL + "','" + tbTEL + "','" + tbADDR + "','" + tbMSN + "','" + tbQQ + "','" + tbSALE + "','','" + tbLOGINNAME + "','" + tbLOGINNAME + "')";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            if (!sqlResult)
            {
                strError = "注册登记出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// 往来单位注册登记更新
        /// </summary>
        public string GetClientSignInUpdate(string strGid, string hdCLIENTGID, string tbLOGINNAME, string tbLOGINPASSWORD, string tbDESCRIPTION, string tbEMAIL, string tbTEL, string tbADDR, string tbMSN, string tbQQ, string tbSALE)
        {
            string strError = "";
            tbLOGINNAME = tbLOGINNAME.Replace("'", "''");
            tbLOGINPASSWORD = tbLOGINPASSWORD.Replace("'", "''");
            tbDESCRIPTION = tbDESCRIPTION.Replace("'", "''");
            tbEMAIL = tbEMAIL.Replace("'", "''");
            tbTEL = tbTEL.Replace("'", "''");
            tbADDR = tbADDR.Replace("'", "''");
            tbMSN = tbMSN.Replace("'", "''");
            tbQQ = tbQQ.Replace("'", "''");
            tbSALE = tbSALE.Replace("'", "''");
            // Matches on both Gid and CLIENTGID, and writes the login name as MODIFIEDUSER with
            // the database time. The quotes are doubled as in the insert.
            string sqlText = "update eb_custreg set LOGINNAME='" + tbLOGINNAME + "',LOGINPASSWORD='" + tbLOGINPASSWORD + "',DESCRIPTION='" + tbDESCRIPTION + "',EMAIL='" + tbEMAIL + "',TEL='" + tbTEL + "',ADDR='" + tbADDR + "',MSN='" + tbMSN + "',QQ='" + tbQQ + "',SALE='" + tbSALE + "',MODIFIEDUSER='" + tbLOGINNAME + "',MODIFIEDTIME=getdate() where Gid='" + strGid + "' and CLIENTGID='" + hdCLIENTGID + "'";
            bool sqlResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, sqlText);
            if (!sqlResult)
            {
                strError = "往来单位运价查看注册登记更新操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        #endregion

        #region 单据管理放单申请插入
        ///<summary>
        /// 单据管理放单申请插入
        /// </summary>
        public string GetBlissueSurPutSingleInsert(string strGid, string strBSNO, string tbBLNO, string tbPUTSINGLETIME, string tbPUTSINGLE, string tbPAYTIME, string hdISSUETYPE, string strUserID, string tbPAYRMB, string tbPAYUSD)
        {
            string strError = "";

            // OPNAME is the display name of strUserID. In PUTSINGLE, straight single quotes are
            // replaced by a typographic apostrophe rather than doubled.
            string strOPNAME = GetSHOWNAME(strUserID);
            string newPUTSINGLE = tbPUTSINGLE.Trim().Replace("'", "’");
            // new Decimal() is 0, so a blank amount is stored as 0. A non-blank amount must parse
            // as a decimal, or decimal.Parse throws before anything is written.
            decimal strPAYRMB = new System.Decimal();
            if (tbPAYRMB.Trim() != "")
            {
                strPAYRMB = decimal.Parse(tbPAYRMB.Trim());
            }
            decimal strPAYUSD = new System.Decimal();
            if (tbPAYUSD.Trim() != "")
            {
                strPAYUSD = decimal.Parse(tbPAYUSD.Trim());
            }
            // strGid becomes the record's ID and BLSTATUS is set to the fixed release-request
            // literal. OPTIME is the database time, and the two amounts are embedded as quoted
            // decimal text.
            string newcommand = "insert into op_blissue(ID,BSNO,BLNO,PUTSINGLETIME,PUTSINGLE,PAYTIME,ISSUETYPE,OPNAME,OPTIME,BLSTATUS,PAYRMB,PAYUSD) values('" + strGid + "','" + strBSNO + "','" + tbBLNO + "','" + tbPUTSINGLETIME + "','" + newPUTSINGLE + "','" + tbPAYTIME + "','" + hdISSUETYPE + "','" + strOPNAME + "',getdate(),'放单申请','" + strPAYRMB + "','" + strPAYUSD + "')";
            bool putblissueResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, newcommand);
            if (!putblissueResult)
            {
                strError = "放单申请插入操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        ///<summary>
        /// 单据管理放单申请更新
        /// </summary>
        public string GetBlissueSurPutSingleUpdate(string strGid, string tbPUTSINGLETIME, string tbPUTSINGLE, string tbPAYTIME, string hdISSUETYPE, string strUserID, string tbPAYRMB, string tbPAYUSD)
        {
            string strError = "";

            string strOPNAME = GetSHOWNAME(strUserID);
            string newPUTSINGLE = tbPUTSINGLE.Trim().Replace("'", "’");
            decimal strPAYRMB = new System.Decimal();
            if (tbPAYRMB.Trim() != "")
            {
                strPAYRMB = decimal.Parse(tbPAYRMB.Trim());
            }
            decimal strPAYUSD = new System.Decimal();
            if (tbPAYUSD.Trim() != "")
            {
                strPAYUSD = decimal.Parse(tbPAYUSD.Trim());
            }

            // Updates the request by its id. OPTIME is refreshed and the amounts follow the
            // blank-as-zero rule above.
            string newcommand = "update op_blissue set PUTSINGLETIME='" + tbPUTSINGLETIME + "',PUTSINGLE='" + newPUTSINGLE + "',PAYTIME='" + tbPAYTIME + "',OPNAME='" + strOPNAME + "',ISSUETYPE='" + hdISSUETYPE + "',OPTIME=getdate(),PAYRMB='" + strPAYRMB + "',PAYUSD='" + strPAYUSD + "' where id='" + strGid + "'";
            bool putblissueResult = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, newcommand);
            if (!putblissueResult)
            {
                strError = "放单申请更新操作出错！";
                return strError;
            }
            else
            {
                return strError;
            }
        }
        #endregion

        #region 按编码规则生成单号

        /// <summary>
        /// 按编码规则生成单号
        /// </summary>
        /// <param name="strRULENAME">(规则名称)</param>
        /// <param name="strfield"> (字段名称)</param>
        /// <param name="strETD"> (业务日期)</param>
        /// <param name="strACCDATE"> (会计期间)</param>
        /// <param name="strUserID"> (当前用户ID)</param>
        /// <param name="iRULETYPE"> (规则类型)</param>
        /// <param name="strCompanyID"> (公司ID)</param>
        /// <returns></returns>
        protected string getCodeRule(string strRULENAME, string strfield, string strETD, string strACCDATE, string strUserID, int iRULETYPE, string strCompanyID)
        {
            // Generates the next document number from the code_rule row named strRULENAME with
            // type iRULETYPE. The number is BANKSHEAD of strCompanyID, then RULECONTENT with its
            // placeholders filled, then a date part, then a zero-padded serial one higher than the
            // largest existing value of strfield in op_seae with that prefix. Returns "" when the
            // rule is missing or not started, or when the chosen date source is blank.
            string strError = "";
            string strRULECONTENT = "";
            string strCODENAME = "";
            string strDEPTID = "";
            string bsplno = "";
            int a = 0;
            int b = 0;
            string strhbl = "";
            DataSet companyResult = GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim() + "' and RULETYPE=" + iRULETYPE);
            if (companyResult != null)
            {
                if (companyResult.Tables[0].Rows.Count > 0)
                {
                    // Only a rule whose ISSTARTUSING reads back as "True" produces a number; any
                    // other rule falls through to the final "".
                    if (companyResult.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        //业务日期
                        if (companyResult.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            // Business-date source. strETD must convert through
                            // Convert.ToDateTime. With RULEYEAR "4" and ISCLEAREDINEARLY True, a
                            // March date gives yyyy03; with RULEYEAR "2" and the flag False, just
                            // the two-digit year. Any other RULEYEAR leaves the date part empty.
                            if (strETD.Trim() == "")
                            {
                                return "";
                            }
                            else
                            {
                                DateTime strETD2 = System.Convert.ToDateTime(strETD.Trim());
                                if (companyResult.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                {
                                    //年2/4位
                                    if (companyResult.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                    {
                                        strError = strETD2.ToString("yyyy") + strETD2.ToString("MM");
                                    }
                                    else if (companyResult.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    {
                                        strError = strETD2.ToString("yy") + strETD2.ToString("MM");
                                    }
                                }
                                else
                                {
                                    if (companyResult.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                    {
                                        strError = strETD2.ToString("yyyy");
                                    }
                                    else if (companyResult.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    {
                                        strError = strETD2.ToString("yy");
                                    }
                                }
                            }
                        }
                        else if (companyResult.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("会计期间"))
                        {
                            if (strACCDATE.Trim() == "")
                            {
                                return "";
                            }
                            else
                            {
                                // The accounting period arrives as year-month text, so "-01" is
                                // appended to make it a date before the same year and month
                                // formatting is applied.
                                DateTime strACCDATE2 = System.Convert.ToDateTime(strACCDATE.Trim() + "-01");
                                if (companyResult.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                {
                                    //年2/4位
                                    if (companyResult.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                    {
                                        strError = strACCDATE2.ToString("yyyy") + strACCDATE2.ToString("MM");
                                    }
                                    else if (companyResult.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    {
                                        strError = strACCDATE2.ToString("yy") + strACCDATE2.ToString("MM");
                                    }
                                }
                                else
                                {
                                    if (companyResult.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                    {
                                        strError = strACCDATE2.ToString("yyyy");
                                    }
                                    else if (companyResult.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    {
                                        strError = strACCDATE2.ToString("yy");
                                    }
                                }
                            }
                        }
                        else if (companyResult.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // The third source uses the database server's current time, read as a
                            // scalar through GetStrSQL, rather than the web server's clock.
                            DateTime strSysDate = System.Convert.ToDateTime(GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (companyResult.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                //年2/4位
                                if (companyResult.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strError = strSysDate.ToString("yyyy") + strSysDate.ToString("MM");
                                }
                                else if (companyResult.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strError = strSysDate.ToString("yy") + strSysDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (companyResult.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strError = strSysDate.ToString("yyyy");
                                }
                                else if (companyResult.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strError = strSysDate.ToString("yy");
                                }
                            }
                        }
                        //公司/部门
                        if (companyResult.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            // With ISCOMPANY, the CODENAME of the user's first linked company
                            // replaces the company placeholder in RULECONTENT. With ISDEPT, the
                            // DEPTNO of that company's department replaces the department
                            // placeholder. A flag left off keeps its value empty, which removes
                            // the placeholder from the text.
                            strCODENAME = GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim() + "')");
                        }
                        if (companyResult.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            strDEPTID = GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim() + "')");
                        }
                        strRULECONTENT = companyResult.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        strRULECONTENT = strRULECONTENT.Replace("《COMPANY》", strCODENAME);
                        strRULECONTENT = strRULECONTENT.Replace("《DEPT》", strDEPTID);

                        //流水号位数
                        if (companyResult.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                        {
                            a = 0;
                        }
                        else
                        {
                            a = int.Parse(companyResult.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }

                        //流水号再次组合 BANKSHEAD(公司代码前缀)
                        strhbl = strRULECONTENT + strError;
                        string sqlresult = GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim() + "'");
                        strhbl = sqlresult + strhbl;
                        // The largest existing strfield value starting with the prefix is found by
                        // DESC order. strfield is used as a column name, so it must be a column of
                        // op_seae.
                        bsplno = GetStrSQL(strfield, "select top 1 " + strfield + " from [op_seae] where " + strfield + " like '" + strhbl.Trim() + "%' order by " + strfield + " DESC");

                        if (bsplno == "")
                        {
                            bsplno = "1"; ;
                        }
                        else
                        {
                            // Removing the prefix leaves the old serial. For example, prefix
                            // ABC2403 and last value ABC24030041 leave 0041, which gives b = 42.
                            bsplno = bsplno.Replace(strhbl.Trim(), "");
                            b = int.Parse(bsplno.Trim());
                            b = b + 1;
                            bsplno = b.ToString();
                        }

                        // Left-pads with zeros up to a digits: 42 with a = 4 becomes 0042, and a
                        // first number becomes 0001. A serial already as long as a, or longer, is
                        // left unchanged.
                        for (int i = (a - bsplno.Length); 1 <= i; --i)
                        {
                            bsplno = "0" + bsplno;
                        }
                        strError = strhbl + bsplno;
                        return strError;
                    }
                }
            }
            return "";
        }

        #endregion 按编码规则生成单号

        #region 往来单位分公司共享
        /// <summary>
        /// 往来单位管理表info_client_share更新操作
        /// </summary>
        public int GetInfoClientShareSave(string sClientid, string sCompanyid, string strUserID)
        {
            // Toggles whether a client is shared with a company. When no info_client_share row
            // exists yet, one is inserted with ISSHARE True, and with ISMASTER True only when the
            // client's own CORPID is that company. An existing row has ISSHARE flipped. Returns 1
            // after the commit, or -2 after a rollback.
            int ich = 0;
            string strError = "";
            using (SqlTransaction Sqltrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    DataSet DataSetsql;
                    string strShareIsmaster;
                    string strShareIsshare;
                    //查询
                    strError = "select top 1 * from info_client_share where clientid = '" + sClientid + "' and Companyid = '" + sCompanyid + "'";
                    DataSetsql = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strError);
                    try
                    {
                        if (DataSetsql.Tables[0].Rows.Count <= 0)
                        {
                            DataSetsql = null;
                        }
                    }
                    catch
                    {
                        DataSetsql = null;
                    }
                    if (DataSetsql == null)
                    {
                        // The client counts as master for this company when info_client lists the
                        // company as its CORPID.
                        strShareIsmaster = GetStrSQL("gid", "select top 1 gid from info_client where gid = '" + sClientid + "' and CORPID = '" + sCompanyid + "'");
                        if (strShareIsmaster == "")
                        {
                            strError = "insert into info_client_share(CLIENTID,COMPANYID,ISMASTER,ISSHARE,CREATEUSER) values('" + sClientid + "','" + sCompanyid + "','False','True','" + strUserID + "')";
                        }
                        else
                        {
                            strError = "insert into info_client_share(CLIENTID,COMPANYID,ISMASTER,ISSHARE,CREATEUSER) values('" + sClientid + "','" + sCompanyid + "','True','True','" + strUserID + "')";
                        }

                    }
                    else
                    {
                        strShareIsshare = DataSetsql.Tables[0].Rows[0]["ISSHARE"].ToString().Trim();
                        // Turning sharing off stamps MODIFIEDUSER and MODIFIEDTIME, while turning
                        // it back on stamps CREATEUSER and CREATETIME.
                        if (strShareIsshare.Trim() == "True")
                        {
                            strError = "update info_client_share set ISSHARE='False',MODIFIEDUSER='" + strUserID + "',MODIFIEDTIME=getdate() where clientid = '" + sClientid + "' and Companyid = '" + sCompanyid + "'";
                        }
                        else
                        {
                            strError = "update info_client_share set ISSHARE='True',CREATEUSER='" + strUserID + "',CREATETIME=getdate() where clientid = '" + sClientid + "' and Companyid = '" + sCompanyid + "'";
                        }
                    }
                    ich = -3;
                    SqlHelper.ExecuteNonQuery(Sqltrans, CommandType.Text, strError);
                    Sqltrans.Commit();
                    ich = 1;
                }
                catch (Exception)
                {
                    ich = -1;
                    Sqltrans.Rollback();
                    ich = -2;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return ich;
        }
        /// <summary>
        /// 查询共享记录的分公司
        /// </summary>
        public string GetISCompanyid(string strClientid)
        {
            // Lists the companies the client is shared with. Each COMPANYID gets the suffix
            // "#comp" and the entries are joined by commas, for example "A#comp,B#comp".
            // Substring(1) removes the leading comma, and a client with no shares gives "".
            string strCompanyid = "";
            string sql = "select * from info_client_share where clientid = '" + strClientid + "' and ISSHARE=1";
            DataSet companyResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (companyResult.Tables[0].Rows.Count <= 0)
                {
                    companyResult = null;
                }
            }
            catch
            {
                companyResult = null;
            }
            if (companyResult != null)
            {
                foreach (DataTable Loop_table in companyResult.Tables)
                    foreach (DataRow Loop_row in Loop_table.Rows)
                    {
                        strCompanyid = strCompanyid + "," + Loop_row["COMPANYID"].ToString().Trim() + "#comp";
                    }
            }
            if (strCompanyid.Trim() != "")
            {
                strCompanyid = strCompanyid.Trim().Substring(1);
            }
            return strCompanyid.Trim();
        }
        /// <summary>
        /// 判断是否有单据引用(往来单位客户代码)
        /// </summary>
        public string GetBeing(string strClientID)
        {
            string strError = "";
            // Parameters for the proc_isClientBeing procedure. They are filled from the client's
            // info_client row, and the procedure's return value decides the message.
            SqlParameter[] arrParamSqlDesc = new SqlParameter[]{
				new SqlParameter("@GID", System.Data.SqlDbType.VarChar,36),
                new SqlParameter("@CODENAME", System.Data.SqlDbType.VarChar,20),
                new SqlParameter("@SHORTNAME", System.Data.SqlDbType.VarChar,20),
                new SqlParameter("@DESCRIPTION", System.Data.SqlDbType.VarChar,50)
                };

            string sql = "select * from info_client where gid = '" + strClientID + "'";
            DataSet companyResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (companyResult.Tables[0].Rows.Count <= 0)
                {
                    companyResult = null;
                }
            }
            catch
            {
                companyResult = null;
            }
            // A missing client skips the procedure entirely, and the method returns "", the same
            // as for a client with no references.
            if (companyResult != null)
            {
                // The loops visit every row, so if several rows were returned the last row's
                // values would remain in the parameters.
                foreach (DataTable Loop_table in companyResult.Tables)
                    foreach (DataRow Loop_row in Loop_table.Rows)
                    {
                        arrParamSqlDesc[0].Value = strClientID;
                        arrParamSqlDesc[1].Value = Loop_row["CODENAME"].ToString().Trim();
                        arrParamSqlDesc[2].Value = Loop_row["SHORTNAME"].ToString().Trim();
                        arrParamSqlDesc[3].Value = Loop_row["DESCRIPTION"].ToString().Trim();
                    }
                SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction);
                try
                {
                    // A return of 1 means the client is referenced elsewhere and the delete is
                    // refused. A negative value is treated as failure. Any other value returns ""
                    // to allow the deletion.
                    int iReturn = SqlHelper.ExecuteSqlStoredProcedureReturn(conn, "proc_isClientBeing", arrParamSqlDesc);
                    if (iReturn == 1)
                    {
                        strError = "在相关业务模块中已经引用，禁止删除此数据！";
                    }
                    else if (iReturn < 0)
                    {
                        strError = "删除失败！";
                    }
                    else
                    {
                        strError = "";
                    }
                }
                finally
                {
                    // The connection created above is disposed here whether or not the procedure
                    // call throws.
                    if (conn != null) conn.Dispose();
                }
            }
            return strError.Trim();
        }
        /// <summary>
        /// 判断是否有单据引用(基本信息航线)
        /// </summary>
        public string GetBeingLane(string strLaneID)
        {
            // Same pattern for a shipping lane: the code_lanes row supplies LANE, and
            // proc_isLaneBeing decides.
            string strError = "";
            SqlParameter[] arrParamSqlDesc = new SqlParameter[]{
				new SqlParameter("@GID", System.Data.SqlDbType.VarChar,36),
                new SqlParameter("@LANE", System.Data.SqlDbType.VarChar,20)
                };

            string sql = "select * from code_lanes where gid = '" + strLaneID + "'";
            DataSet companyResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (companyResult.Tables[0].Rows.Count <= 0)
                {
                    companyResult = null;
                }
            }
            catch
            {
                companyResult = null;
            }
            if (companyResult != null)
            {
                foreach (DataTable Loop_table in companyResult.Tables)
                    foreach (DataRow Loop_row in Loop_table.Rows)
                    {
                        arrParamSqlDesc[0].Value = strLaneID;
                        arrParamSqlDesc[1].Value = Loop_row["LANE"].ToString().Trim();
                    }
                SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction);
                try
                {
                    int iReturn = SqlHelper.ExecuteSqlStoredProcedureReturn(conn, "proc_isLaneBeing", arrParamSqlDesc);
                    if (iReturn == 1)
                    {
                        strError = "在相关业务模块中已经引用，禁止删除此数据！";
                    }
                    else if (iReturn < 0)
                    {
                        strError = "删除失败！";
                    }
                    else
                    {
                        strError = "";
                    }
                }
                finally
                {
                    if (conn != null) conn.Dispose();
                }
            }
            return strError.Trim();
        }
        /// <summary>
        /// 判断是否有单据引用(基本信息用户)
        /// </summary>
        public string GetBeingUser(string strUserID)
        {
            // Same pattern for a user, with proc_isUserBeing, except that a referenced user yields
            // the user's SHOWNAME followed by the list separator "、" instead of a sentence. Trim
            // does not remove that separator, so several results can be joined into one list of
            // names.
            string strError = "";
            SqlParameter[] arrParamSqlDesc = new SqlParameter[]{
				new SqlParameter("@GID", System.Data.SqlDbType.VarChar,36),
                new SqlParameter("@CODENAME", System.Data.SqlDbType.VarChar,20),
                new SqlParameter("@SHOWNAME", System.Data.SqlDbType.VarChar,50)
                };

            string sql = "select * from [user] where gid = '" + strUserID + "'";
            DataSet companyResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (companyResult.Tables[0].Rows.Count <= 0)
                {
                    companyResult = null;
                }
            }
            catch
            {
                companyResult = null;
            }
            if (companyResult != null)
            {
                foreach (DataTable Loop_table in companyResult.Tables)
                    foreach (DataRow Loop_row in Loop_table.Rows)
                    {
                        arrParamSqlDesc[0].Value = strUserID;
                        arrParamSqlDesc[1].Value = Loop_row["CODENAME"].ToString().Trim();
                        arrParamSqlDesc[2].Value = Loop_row["SHOWNAME"].ToString().Trim();
                    }
                SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction);
                try
                {
                    int iReturn = SqlHelper.ExecuteSqlStoredProcedureReturn(conn, "proc_isUserBeing", arrParamSqlDesc);
                    if (iReturn == 1)
                    {
                        strError = arrParamSqlDesc[2].Value.ToString().Trim() + "、";
                    }
                    else if (iReturn < 0)
                    {
                        strError = "删除失败！";
                    }
                    else
                    {
                        strError = "";
                    }
                }
                finally
                {
                    if (conn != null) conn.Dispose();
                }
            }
            return strError.Trim();
        }
        /// <summary>
        /// 判断是否有单据引用(基本信息费项设置)
        /// </summary>
        public string GetBeingCodeFee(string strUserID)
        {
            // Same pattern for a fee item from code_fee, with proc_isCodeFeeBeing. strUserID here
            // carries the fee item's GID.
            string strError = "";
            SqlParameter[] arrParamSqlDesc = new SqlParameter[]{
				new SqlParameter("@GID", System.Data.SqlDbType.VarChar,36),
                new SqlParameter("@FEECODE", System.Data.SqlDbType.VarChar,20),
                new SqlParameter("@NAME", System.Data.SqlDbType.VarChar,50),
                 new SqlParameter("@DESCRIPTION", System.Data.SqlDbType.VarChar,50)
                };

            string sql = "select * from [code_fee] where gid = '" + strUserID + "'";
            DataSet companyResult = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sql);
            try
            {
                if (companyResult.Tables[0].Rows.Count <= 0)
                {
                    companyResult = null;
                }
            }
            catch
            {
                companyResult = null;
            }
            if (companyResult != null)
            {
                foreach (DataTable Loop_table in companyResult.Tables)
                    foreach (DataRow Loop_row in Loop_table.Rows)
                    {
                        arrParamSqlDesc[0].Value = strUserID;
                        arrParamSqlDesc[1].Value = Loop_row["FEECODE"].ToString().Trim();
                        arrParamSqlDesc[2].Value = Loop_row["NAME"].ToString().Trim();
                        arrParamSqlDesc[3].Value = Loop_row["DESCRIPTION"].ToString().Trim();
                    }
                SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction);
                try
                {
                    int iReturn = SqlHelper.ExecuteSqlStoredProcedureReturn(conn, "proc_isCodeFeeBeing", arrParamSqlDesc);
                    if (iReturn == 1)
                    {
                        strError = "在相关业务模块中已经引用，禁止删除此数据！";
                    }
                    else if (iReturn < 0)
                    {
                        strError = "删除失败！";
                    }
                    else
                    {
                        strError = "";
                    }
                }
                finally
                {
                    if (conn != null) conn.Dispose();
                }
            }
            return strError.Trim();
        }
        #endregion
        /// <summary>
        /// 判断或更新往来单位客户代码(删除提示)
        /// </summary>
        public string GetRepeatClient(string oldGID, string oldCODENAME, string oldSHORTNAME, string oldDESCRIPTION, string newGID, string newCODENAME, string newSHORTNAME, string newDESCRIPTION, string strUserID, string strUserName)
        {
            // Passes the old and new client identities and the acting user to proc_isClientRepeat.
            // A return of 1 gives "", and anything else gives the failure message.
            string strError = "";
            SqlParameter[] arrParamSqlDesc = new SqlParameter[]{
				new SqlParameter("@oldGID", System.Data.SqlDbType.VarChar,36),
                new SqlParameter("@oldCODENAME", System.Data.SqlDbType.VarChar,20),
                new SqlParameter("@oldSHORTNAME", System.Data.SqlDbType.VarChar,20),
                new SqlParameter("@oldDESCRIPTION", System.Data.SqlDbType.VarChar,50),
                new SqlParameter("@newGID", System.Data.SqlDbType.VarChar,36),
                new SqlParameter("@newCODENAME", System.Data.SqlDbType.VarChar,20),
                new SqlParameter("@newSHORTNAME", System.Data.SqlDbType.VarChar,20),
                new SqlParameter("@newDESCRIPTION", System.Data.SqlDbType.VarChar,50),
                new SqlParameter("@strUserID", System.Data.SqlDbType.VarChar,36),
                new SqlParameter("@strUserName", System.Data.SqlDbType.VarChar,150)
                };
            arrParamSqlDesc[0].Value = oldGID;
            arrParamSqlDesc[1].Value = oldCODENAME.Trim();
            arrParamSqlDesc[2].Value = oldSHORTNAME.Trim();
            arrParamSqlDesc[3].Value = oldDESCRIPTION.Trim();
            arrParamSqlDesc[4].Value = newGID;
            arrParamSqlDesc[5].Value = newCODENAME.Trim();
            arrParamSqlDesc[6].Value = newSHORTNAME.Trim();
            arrParamSqlDesc[7].Value = newDESCRIPTION.Trim();
            arrParamSqlDesc[8].Value = strUserID.Trim();
            arrParamSqlDesc[9].Value = strUserName.Trim();


            SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction);
            try
            {
                int iReturn = SqlHelper.ExecuteSqlStoredProcedureReturn(conn, "proc_isClientRepeat", arrParamSqlDesc);
                if (iReturn == 1)
                {
                    strError = "";
                }
                else
                {
                    strError = "删除失败！";
                }
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
            return strError.Trim();
        }
        /// <summary>
        /// 判断或更新往来单位客户代码(更新提示)
        /// </summary>
        public string GetRepeatClient(string strGID, string oldCODENAME, string oldSHORTNAME, string oldDESCRIPTION, string newCODENAME, string newSHORTNAME, string newDESCRIPTION, string strUserID, string strUserName)
        {
            // Same call shape for proc_isClientUpdate, with one GID shared by the old and new
            // values. Only a return of 1 counts as success.
            string strError = "";
            SqlParameter[] arrParamSqlDesc = new SqlParameter[]{
				new SqlParameter("@GID", System.Data.SqlDbType.VarChar,36),
                new SqlParameter("@oldCODENAME", System.Data.SqlDbType.VarChar,20),
                new SqlParameter("@oldSHORTNAME", System.Data.SqlDbType.VarChar,20),
                new SqlParameter("@oldDESCRIPTION", System.Data.SqlDbType.VarChar,50),
                new SqlParameter("@newCODENAME", System.Data.SqlDbType.VarChar,20),
                new SqlParameter("@newSHORTNAME", System.Data.SqlDbType.VarChar,20),
                new SqlParameter("@newDESCRIPTION", System.Data.SqlDbType.VarChar,50),
                new SqlParameter("@strUserID", System.Data.SqlDbType.VarChar,36),
                new SqlParameter("@strUserName", System.Data.SqlDbType.VarChar,150)
                };
            arrParamSqlDesc[0].Value = strGID;
            arrParamSqlDesc[1].Value = oldCODENAME.Trim();
            arrParamSqlDesc[2].Value = oldSHORTNAME.Trim();
            arrParamSqlDesc[3].Value = oldDESCRIPTION.Trim();
            arrParamSqlDesc[4].Value = newCODENAME.Trim();
            arrParamSqlDesc[5].Value = newSHORTNAME.Trim();
            arrParamSqlDesc[6].Value = newDESCRIPTION.Trim();
            arrParamSqlDesc[7].Value = strUserID.Trim();
            arrParamSqlDesc[8].Value = strUserName.Trim();

            SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction);
            try
            {
                int iReturn = SqlHelper.ExecuteSqlStoredProcedureReturn(conn, "proc_isClientUpdate", arrParamSqlDesc);
                if (iReturn == 1)
                {
                    strError = "";
                }
                else
                {
                    strError = "删除失败！";
                }
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
            return strError.Trim();
        }
        #region 更改出运期ETD
        /// <summary>
        /// 更改出运期ETD
        /// </summary>
        public int GetEditSeaeAdjustETD(string strGid, string tbAdjustETD)
        {
            // Changes a booking's ETD and recomputes its settlement date. The client is found by
            // matching info_client.SHORTNAME to the booking's CUSTOMERNAME among active clients.
            // With no match nothing is updated and 0 is returned.
            int ich = 0;
            string sqlText = "";
            string strSTLDATE = "";
            string strSTLFIRSTHALFDATE = "";
            string strSTLMIDDLEDATE = "";
            string strSTLNAME = "";
            string strSTLDATEPJ = "";

            //往来单位信息管理表info_client结算天数
            DataSet info_clientResult = GetAllSQL("select top 1 * from info_client where SHORTNAME=(select CUSTOMERNAME from op_seae where BSNO='" + strGid.Trim() + "') and ISSTOP=0");
            if (info_clientResult != null)
            {
                strSTLDATE = info_clientResult.Tables[0].Rows[0]["STLDATE"].ToString().Trim();
                strSTLFIRSTHALFDATE = info_clientResult.Tables[0].Rows[0]["STLFIRSTHALFDATE"].ToString().Trim();
                strSTLMIDDLEDATE = info_clientResult.Tables[0].Rows[0]["STLMIDDLEDATE"].ToString().Trim();
                strSTLNAME = info_clientResult.Tables[0].Rows[0]["STLNAME"].ToString().Trim();
                strSTLDATEPJ = info_clientResult.Tables[0].Rows[0]["STLDATEPJ"].ToString().Trim();
                // The client's settlement method and day settings, written by
                // GetInfoClientFinancialUpdate, are passed to editSeaeSTLDATE together with the
                // new ETD.
                strSTLDATE = editSeaeSTLDATE(strSTLNAME, strSTLDATEPJ, strSTLDATE, strSTLFIRSTHALFDATE, strSTLMIDDLEDATE, tbAdjustETD);
                using (SqlTransaction Sqltrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
                {
                    try
                    {
                        ich = -3;
                        //业务托单信息资料
                        sqlText = "update op_seae set etd='" + tbAdjustETD.Trim() + "',ISSUEDATE='" + tbAdjustETD.Trim() + "',STLDATE='" + strSTLDATE.Trim() + "',STLNAME='" + strSTLNAME.Trim() + "' where BSNO='" + strGid.Trim() + "'";
                        SqlHelper.ExecuteNonQuery(Sqltrans, CommandType.Text, sqlText);

                        Sqltrans.Commit();
                        ich = 1;
                    }
                    catch (Exception except)
                    {
                        // A failure rolls back and rethrows. -1 and -2 are only set on the way and
                        // are never returned.
                        ich = -1;
                        Sqltrans.Rollback();
                        ich = -2;
                        throw except;
                    }
                    finally
                    {
                        SqlHelper.CloseConnection();
                    }
                }
            }
            return ich;
        }
        /// <summary>
        /// 自动生成期付日
        /// </summary>
        /// <param name="strSTLNAME">结算方式</param>
        /// <param name="strSTLDATEPJ">票结递延</param>
        /// <param name="strSTLDATE">月结日或所有票期</param>
        /// <param name="strSTLFIRSTHALFDATE">半月结第一日</param>
        /// <param name="strSTLMIDDLEDATE">半月结第二日</param>
        /// <param name="strETD">更改后船期</param>
        private string editSeaeSTLDATE(string strSTLNAME, string strSTLDATEPJ, string strSTLDATE, string strSTLFIRSTHALFDATE, string strSTLMIDDLEDATE, string strETD)
        {
            // Each branch returns "" when the setting it needs is blank, and an unknown settlement
            // name also returns "". strETD must parse as a date in the branches that use it.
            string result = "";
            DateTime myETD;
            if (strSTLNAME == "票结")
            {
                // Per-shipment settlement: ETD plus STLDATEPJ days. An ETD on the 10th with 30
                // days lands 30 days later, formatted yyyy-MM-dd.
                if (strSTLDATEPJ != "")
                {
                    myETD = System.DateTime.Parse(strETD.Trim());
                    myETD = myETD.AddDays(int.Parse(strSTLDATEPJ.Trim()));
                    result = myETD.ToString("yyyy-MM-dd");
                }
                else
                {
                    result = "";
                }
            }
            else if (strSTLNAME == "月结")
            {
                // Monthly settlement: day STLDATE of the month after ETD. The first eight
                // characters, yyyy-MM-, are kept and the day appended. A January ETD with STLDATE
                // 31 builds February day 31; verifyDate rejects it, so February's last day (28 or
                // 29) is used.
                if (strSTLDATE != "")
                {
                    myETD = System.DateTime.Parse(strETD.Trim());
                    myETD = myETD.AddMonths(1);
                    result = myETD.ToString("yyyy-MM-dd");
                    result = result.Substring(0, 8) + strSTLDATE;
                    bool ss = verifyDate(result);
                    if (!ss)
                    {
                        // The day count uses the calendar of the current UI culture, for the month
                        // already moved forward above.
                        int d = System.Threading.Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth(myETD.Year, myETD.Month);
                        result = result.Substring(0, 8) + d;
                    }
                }
                else
                {
                    result = "";
                }
            }
            else if (strSTLNAME == "半月结")
            {
                myETD = System.DateTime.Parse(strETD.Trim());
                // Half-monthly settlement. An ETD after the 15th is settled on STLFIRSTHALFDATE of
                // the next month, and this branch is not checked by verifyDate.
                if (myETD.Day > 15)
                {
                    if (strSTLFIRSTHALFDATE != "")
                    {
                        myETD = myETD.AddMonths(1);
                        result = myETD.ToString("yyyy-MM-dd");
                        result = result.Substring(0, 8) + strSTLFIRSTHALFDATE;
                    }
                    else
                    {
                        result = "";
                    }
                }
                else
                {
                    if (strSTLMIDDLEDATE != "")
                    {
                        // An ETD on or before the 15th is settled on STLMIDDLEDATE of the same
                        // month, capped at that month's day count when verifyDate fails.
                        result = myETD.ToString("yyyy-MM-dd");
                        result = result.Substring(0, 8) + strSTLMIDDLEDATE;
                        bool ss = verifyDate(result);
                        if (!ss)
                        {
                            int d = System.Threading.Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth(myETD.Year, myETD.Month);
                            result = result.Substring(0, 8) + d;
                        }
                    }
                    else
                    {
                        result = "";
                    }
                }
            }
            return result.Trim();
        }
        #endregion ETD更改调用
        /// <summary>
        /// 判断日期合法性
        /// </summary>
        private bool verifyDate(string textObj)
        {
            // Returns false when the text does not parse as a date or when its day exceeds the
            // month's limit. February allows 29 days in years divisible by 4 and 28 otherwise.
            try
            {
                DateTime MyDate = System.DateTime.Parse(textObj.Trim());
                int year = MyDate.Year;
                int month = MyDate.Month;
                int day = MyDate.Day;
                switch (month)
                {
                    case 1:
                    case 3:
                    case 5:
                    case 7:
                    case 8:
                    case 10:
                    case 12:
                        if (day > 31) { return false; }
                        return true;
                    case 2:
                        if ((year % 4 == 0) && day > 29) { return false; }
                        if ((year % 4 != 0) && day > 28) { return false; }
                        return true;
                    case 4:
                    case 6:
                    case 9:
                    case 11:
                        if (day > 30) { return false; }
                        return true;
                    default:
                        return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        #region  单价|合计-小数位设置
        /// <summary>
        /// 单价|合计-小数位设置：保留几位小数(四舍五入)
        /// </summary>
        public decimal getDigit(decimal dl, int iDigit)
        {
            // Rounds dl to iDigit decimals through a custom format string. iDigit 2 builds "#.##"
            // and the threshold "0.01".
            string sV = "#.";
            string sD = "0.";
            for (int f = 0; f < iDigit; f++)
            {
                sV += "#";
                if (f == iDigit - 1) sD += "1";
                else sD += "0";
            }
            //小于最小精度的值按0处理
            dl = (Math.Abs(dl) < decimal.Parse(sD)) ? 0 : dl;
            // Zero is returned directly because formatting 0 with "#.##" gives an empty string,
            // which decimal.Parse cannot read. Otherwise 3.456 formats as "3.46" and parses back
            // as 3.46.
            dl = (dl == 0) ? 0 : decimal.Parse(dl.ToString(sV));
            return dl;
        }
        #endregion 小数位设置
        /// <summary>
        /// 往来公司单位不存在时点击保存单位代码自动添加
        /// </summary>
        public string SetAddClient(string strClient, string strUserID, string strShowName, string strCompanyID)
        {
            string result = "0";


            string tbSHORTNAME = strClient.Trim();
            string sql = "select count(SHORTNAME) as num from info_client where SHORTNAME='" + tbSHORTNAME.Trim() + "'";

            // Returns "0" when a client with this SHORTNAME already exists. Otherwise it returns
            // what GetInfoClientInsert returns: "" on success or its error message.
            int ina = int.Parse(GetStrSQL("num", sql));
            if (ina == 0)
            {
                string strPYO = "";

                // Builds CODENAME from the first pinyin letter of each character through
                // GetFirstWordByCh. ASCII characters contribute nothing, so a name made only of
                // ASCII characters falls back to the fixed code below.
                for (int i = 0; i < strClient.Length; i++)
                {
                    string ttt = strClient.Substring(i, 1);
                    char ccc = char.Parse(ttt);
                    strPYO = strPYO + GetFirstWordByCh(ccc);
                }
                if (strPYO == "")
                {
                    strPYO = "QTKH";
                }
                // Counts existing codes that start with the candidate and appends count + 1, so
                // "ZS" with two existing ZS codes becomes "ZS3". Longer codes that merely share
                // the prefix are counted too.
                sql = "select count(SHORTNAME) as num from info_client where CODENAME like '" + strPYO.Trim() + "%'";
                ina = int.Parse(GetStrSQL("num", sql));
                if (ina > 0)
                {
                    strPYO = strPYO + (ina + 1).ToString();
                }
                // Fills the insert with fixed defaults. SALE gets strShowName. The phone and fax
                // prefix "86--" is reduced to "86" by the insert. Only the second flag,
                // ISCONTROLLER, is true. REMARK gets a fixed note. CORPID comes from strUserID
                // inside GetInfoClientInsert.
                result = GetInfoClientInsert(false, strShowName, "", "", strPYO, strClient, strClient, "", "", "86--", "86--", "", "", "", "", "", false, true, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, "客户是手动录入，自动插入数据库的。（例如：出库时的转移对象）", strUserID, "", "", "", "", "", "", "", "", false, false, false, "", "", "");
            }
            return result;
        }
        public string GetFirstWordByCh(char singleChinese)
        {
            // Characters below 127 give "". Any other character is passed to the pinyin
            // converter's ChineseChar.
            if (singleChinese < 127)
                return "";
            Microsoft.International.Converters.PinYinConverter.ChineseChar cc;
            try
            {
                // Constructing ChineseChar throws for a character the converter does not know, and
                // the catch turns that into "".
                cc = new Microsoft.International.Converters.PinYinConverter.ChineseChar(singleChinese);
            }
            catch
            {
                return "";
            }
            // A character with no reading gives "". Otherwise the first character of its first
            // reading is the letter returned.
            if (cc.PinyinCount < 1) return "";
            else
            {
                System.Collections.ObjectModel.ReadOnlyCollection<string> s = cc.Pinyins;
                return s[0][0].ToString();
            }
        }
    }
}

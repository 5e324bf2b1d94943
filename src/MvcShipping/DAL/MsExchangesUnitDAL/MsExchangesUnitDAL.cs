/*
 * Reads, filters and deletes trading-unit records in info_client and their contact rows in
 * info_client_contact, and returns them as MsExchangesUnitEntity and MsExchangesUnitContactEntity
 * objects. A list query starts from a fixed SELECT and appends the caller's WHERE fragment. It
 * then adds a visibility fragment that GetRangDAStr builds from the user's row in
 * VW_User_Authority, followed by an ORDER BY, and passes the SQL to SetData or SetDataContact,
 * which map each row field by field. Single-record lookups skip the visibility fragment and return
 * an empty entity when nothing matches. Deletes run in their own transaction and report through a
 * DBResult's Success and Message, while setLog writes an audit row in a separate transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using HcUtility.Comm;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
using CalbeRo.DataAccess;

namespace CalbeRo.MvcShipping.DAL.MsExchangesUnitDAL
{
    /// <summary>
    /// Holds no state: every member is static and creates its own Database from DatabaseFactory on
    /// each call, so no connection, reader or transaction is shared between methods.
    /// </summary>
    public class MsExchangesUnitDAL
    {
        #region"往来单位"
        //数据库按条件查询数据集合
        public static List<CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitEntity> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {

            // The visibility fragment is built first so it can be ANDed onto the caller's
            // condition. For example, condition "ISSTOP=0" for a company-range user in company C01
            // becomes "ISSTOP=0 and  CORPID='C01'". An empty fragment leaves the condition as it
            // is, so no visibility limit applies.
            string strSqlList = GetRangDAStr("index", userid, usercode, companyid);
            if (!string.IsNullOrEmpty(strSqlList))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strSqlList;
                }
                else
                {
                    strCondition = strSqlList;
                }
            }

            // The correlated subquery adds MODIFIEDUSERNAME, the SHOWNAME of the user whose gid
            // equals MODIFIEDUSER, and SetData reads this column by name. "where 1=1" lets every
            // later piece start with " and " without checking whether it comes first.
            string strSql = "SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=[info_client].MODIFIEDUSER) FROM [info_client] where 1=1";
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql += " and " + strCondition;
            }
            // When the sort helper returns nothing, rows are ordered by TAXNO, then newest
            // MODIFIEDTIME first, then SHORTNAME.
            string sortstring = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql += " order by " + sortstring;
            }
            else
            {
                strSql += " order by [TAXNO],MODIFIEDTIME desc,[SHORTNAME]";
            }
            return SetData(strSql);
        }
        //数据库按条件查询数据集合
        public static string GetDataListStr(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {

            // Builds the same statement as GetDataList, with the same visibility fragment and
            // ordering, but returns the SQL text instead of running it. The two must be kept in
            // step when either changes.
            string strSqlList = GetRangDAStr("index", userid, usercode, companyid);
            if (!string.IsNullOrEmpty(strSqlList))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strSqlList;
                }
                else
                {
                    strCondition = strSqlList;
                }
            }

            string strSql = "SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=[info_client].MODIFIEDUSER) FROM [info_client] where 1=1";
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql += " and " + strCondition;
            }
            string sortstring = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql += " order by " + sortstring;
            }
            else
            {
                strSql += " order by [TAXNO],MODIFIEDTIME desc,[SHORTNAME]";
            }
            return strSql.ToString();
        }
        //数据库按条件查询数据集合
        public static CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitEntity GetData(string strCondition)
        {
            // No visibility fragment is added, so this lookup sees every unit matching
            // strCondition whatever the user's range.
            string strSql = "SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=[info_client].MODIFIEDUSER) FROM [info_client] where 1=1";
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql += " and " + strCondition;
            }
            List<CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitEntity> listdata = SetData(strSql);
            // Only the first row is kept, and because no ORDER BY is added the database decides
            // which one comes first. With no match a new empty entity is returned, so callers
            // never receive null.
            if (listdata.Count > 0)
            {
                return listdata[0];
            }
            return new CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitEntity();
        }

        /// <summary>
        /// 获取数据填充到实体集合中
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <returns>填充实体(MsExchangesUnitEntity)集</returns>
        private static List<CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitEntity> SetData(string strSql)
        {
            // Opens one reader on the given SQL text and maps one entity per row. When no rows
            // come back the list is empty, not null.
            List<CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitEntity> list = new List<CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitEntity>();
            Database DB = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if a conversion throws part-way through a
            // row. In that case the partly filled entity is never added and the exception
            // propagates to the caller.
            using (IDataReader dr = DB.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitEntity headdata = new CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitEntity();
                    // Columns are read by name, so the query must return every column used below.
                    // The SELECT * plus the computed MODIFIEDUSERNAME in this class's queries
                    // provides them. A database NULL arrives as DBNull, which Convert.ToString
                    // turns into an empty string, so text fields come out as "" rather than null.
                    headdata.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);
                    headdata.CODENAME = dr["CODENAME"] == null ? "" : Convert.ToString(dr["CODENAME"]);
                    headdata.SHORTNAME = dr["SHORTNAME"] == null ? "" : Convert.ToString(dr["SHORTNAME"]);
                    headdata.DESCRIPTION = dr["DESCRIPTION"] == null ? "" : Convert.ToString(dr["DESCRIPTION"]);
                    headdata.NAME = dr["NAME"] == null ? "" : Convert.ToString(dr["NAME"]);
                    headdata.EnFullName = dr["EnFullName"] == null ? "" : Convert.ToString(dr["EnFullName"]);

                    // STATUS becomes 0 when NULL. A non-null value must be convertible to Int32 or
                    // the whole read throws.
                    headdata.STATUS = dr["STATUS"] == DBNull.Value ? 0 : Convert.ToInt32(dr["STATUS"]);
                    headdata.ADDR = dr["ADDR"] == null ? "" : Convert.ToString(dr["ADDR"]);
                    headdata.EMAIL = dr["EMAIL"] == null ? "" : Convert.ToString(dr["EMAIL"]);
                    headdata.WEB = dr["WEB"] == null ? "" : Convert.ToString(dr["WEB"]);
                    headdata.TEL = dr["TEL"] == null ? "" : Convert.ToString(dr["TEL"]);
                    headdata.FAX = dr["FAX"] == null ? "" : Convert.ToString(dr["FAX"]);

                    headdata.CHIEF = dr["CHIEF"] == null ? "" : Convert.ToString(dr["CHIEF"]);
                    headdata.SALE = dr["SALE"] == null ? "" : Convert.ToString(dr["SALE"]);
                    headdata.OP = dr["OP"] == null ? "" : Convert.ToString(dr["OP"]);
                    headdata.DOC = dr["DOC"] == null ? "" : Convert.ToString(dr["DOC"]);
                    // The flag columns rely on short-circuit &&: DBNull gives false without
                    // calling Convert.ToBoolean, and otherwise the stored bit decides.
                    headdata.ISCARRIER = dr["ISCARRIER"] != DBNull.Value && Convert.ToBoolean(dr["ISCARRIER"]);
                    headdata.ISBOOKING = dr["ISBOOKING"] != DBNull.Value && Convert.ToBoolean(dr["ISBOOKING"]);
                    headdata.ISYARD = dr["ISYARD"] != DBNull.Value && Convert.ToBoolean(dr["ISYARD"]);

                    headdata.ISTRUCK = dr["ISTRUCK"] != DBNull.Value && Convert.ToBoolean(dr["ISTRUCK"]);
                    headdata.ISCONTROLLER = dr["ISCONTROLLER"] != DBNull.Value && Convert.ToBoolean(dr["ISCONTROLLER"]);
                    headdata.ISCUSTOM = dr["ISCUSTOM"] != DBNull.Value && Convert.ToBoolean(dr["ISCUSTOM"]);
                    headdata.ISAGENT = dr["ISAGENT"] != DBNull.Value && Convert.ToBoolean(dr["ISAGENT"]);
                    headdata.ISAGENTCN = dr["ISAGENTCN"] != DBNull.Value && Convert.ToBoolean(dr["ISAGENTCN"]);
                    headdata.ISEXPRESS = dr["ISEXPRESS"] != DBNull.Value && Convert.ToBoolean(dr["ISEXPRESS"]);
                    headdata.ISAIRLINES = dr["ISAIRLINES"] != DBNull.Value && Convert.ToBoolean(dr["ISAIRLINES"]);

                    headdata.ISSHIPPER = dr["ISSHIPPER"] != DBNull.Value && Convert.ToBoolean(dr["ISSHIPPER"]);
                    headdata.ISCONSIGNEE = dr["ISCONSIGNEE"] != DBNull.Value && Convert.ToBoolean(dr["ISCONSIGNEE"]);
                    headdata.ISNOTIFYPARTY = dr["ISNOTIFYPARTY"] != DBNull.Value && Convert.ToBoolean(dr["ISNOTIFYPARTY"]);
                    headdata.ISWAREHOUSE = dr["ISWAREHOUSE"] != DBNull.Value && Convert.ToBoolean(dr["ISWAREHOUSE"]);
                    headdata.COUNTRY = dr["COUNTRY"] == null ? "" : Convert.ToString(dr["COUNTRY"]);
                    headdata.PROVINCE = dr["PROVINCE"] == null ? "" : Convert.ToString(dr["PROVINCE"]);
                    headdata.CITY = dr["CITY"] == null ? "" : Convert.ToString(dr["CITY"]);

                    headdata.CORPID = dr["CORPID"] == null ? "" : Convert.ToString(dr["CORPID"]);
                    headdata.BLCONTENT = dr["BLCONTENT"] == null ? "" : Convert.ToString(dr["BLCONTENT"]);

                    headdata.ISSTOP = dr["ISSTOP"] != DBNull.Value && Convert.ToBoolean(dr["ISSTOP"]);
                    headdata.BillRises1 = dr["BillRises1"] == null ? "" : Convert.ToString(dr["BillRises1"]);
                    headdata.BillRises2 = dr["BillRises2"] == null ? "" : Convert.ToString(dr["BillRises2"]);
                    headdata.USDBillRises = dr["USDBillRises"] == null ? "" : Convert.ToString(dr["USDBillRises"]);
                    headdata.RMBBillRises = dr["RMBBillRises"] == null ? "" : Convert.ToString(dr["RMBBillRises"]);
                    headdata.RMBBank = dr["RMBBank"] == null ? "" : Convert.ToString(dr["RMBBank"]);

                    headdata.RMBAccount = dr["RMBAccount"] == null ? "" : Convert.ToString(dr["RMBAccount"]);
                    headdata.RMBOnlineNO = dr["RMBOnlineNO"] == null ? "" : Convert.ToString(dr["RMBOnlineNO"]);
                    headdata.USDBank = dr["USDBank"] == null ? "" : Convert.ToString(dr["USDBank"]);
                    headdata.USDAccount = dr["USDAccount"] == null ? "" : Convert.ToString(dr["USDAccount"]);
                    headdata.USDOnlineNO = dr["USDOnlineNO"] == null ? "" : Convert.ToString(dr["USDOnlineNO"]);
                    headdata.CustomAttributes1 = dr["CustomAttributes1"] == null ? "" : Convert.ToString(dr["CustomAttributes1"]);
                    headdata.CustomAttributes2 = dr["CustomAttributes2"] == null ? "" : Convert.ToString(dr["CustomAttributes2"]);

                    // The credit limits and, below, USDExchangeRate become 0 when NULL, so after
                    // mapping a stored 0 and a missing value look the same.
                    headdata.USDMaxAmountCredit = dr["USDMaxAmountCredit"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["USDMaxAmountCredit"]);
                    headdata.RMBMaxAmountCredit = dr["RMBMaxAmountCredit"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["RMBMaxAmountCredit"]);
                    headdata.MaxAmountCredit = dr["MaxAmountCredit"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["MaxAmountCredit"]);
                    headdata.STLNAME = dr["STLNAME"] == null ? "" : Convert.ToString(dr["STLNAME"]);
                    headdata.REMARK = dr["REMARK"] == null ? "" : Convert.ToString(dr["REMARK"]);
                    headdata.USDExchangeRate = dr["USDExchangeRate"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["USDExchangeRate"]);
                    // The STL date fields are mapped as strings through Convert.ToString, unlike
                    // OPTIME and MODIFIEDTIME, which are converted to DateTime.
                    headdata.STLDATE = dr["STLDATE"] == null ? "" : Convert.ToString(dr["STLDATE"]);
                    headdata.STLFIRSTHALFDATE = dr["STLFIRSTHALFDATE"] == null ? "" : Convert.ToString(dr["STLFIRSTHALFDATE"]);
                    headdata.STLMIDDLEDATE = dr["STLMIDDLEDATE"] == null ? "" : Convert.ToString(dr["STLMIDDLEDATE"]);
                    headdata.STLDATEPJ = dr["STLDATEPJ"] == null ? "" : Convert.ToString(dr["STLDATEPJ"]);
                    headdata.LEVEL = dr["LEVEL"] == null ? "" : Convert.ToString(dr["LEVEL"]);
                    headdata.LOGINNAME = dr["LOGINNAME"] == null ? "" : Convert.ToString(dr["LOGINNAME"]);
                    headdata.LOGINPASSWORD = dr["LOGINPASSWORD"] == null ? "" : Convert.ToString(dr["LOGINPASSWORD"]);
                    headdata.QQ = dr["QQ"] == null ? "" : Convert.ToString(dr["QQ"]);
                    headdata.MSN = dr["MSN"] == null ? "" : Convert.ToString(dr["MSN"]);
                    headdata.ISWHARF = dr["ISWHARF"] != DBNull.Value && Convert.ToBoolean(dr["ISWHARF"]);
                    headdata.ISSHIPPINGAGENT = dr["ISSHIPPINGAGENT"] != DBNull.Value && Convert.ToBoolean(dr["ISSHIPPINGAGENT"]);
                    headdata.FARCODE = dr["FARCODE"] == null ? "" : Convert.ToString(dr["FARCODE"]);
                    headdata.FAPCODE = dr["FAPCODE"] == null ? "" : Convert.ToString(dr["FAPCODE"]);
                    headdata.ISINSURE = dr["ISINSURE"] != DBNull.Value && Convert.ToBoolean(dr["ISINSURE"]);
                    headdata.ISLEASING = dr["ISLEASING"] != DBNull.Value && Convert.ToBoolean(dr["ISLEASING"]);
                    headdata.ISTRADINGAGENCY = dr["ISTRADINGAGENCY"] != DBNull.Value && Convert.ToBoolean(dr["ISTRADINGAGENCY"]);
                    headdata.ISOTHER = dr["ISOTHER"] != DBNull.Value && Convert.ToBoolean(dr["ISOTHER"]);
                    headdata.OTHERS = dr["OTHERS"] == null ? "" : Convert.ToString(dr["OTHERS"]);
                    headdata.UNITPRICE = dr["UNITPRICE"] == null ? "" : Convert.ToString(dr["UNITPRICE"]);
                    headdata.REGISTRATIONNO = dr["REGISTRATIONNO"] == null ? "" : Convert.ToString(dr["REGISTRATIONNO"]);
                    headdata.ORDERNO = dr["ORDERNO"] == null ? "" : Convert.ToString(dr["ORDERNO"]);
                    headdata.ISENTERP = dr["ISENTERP"] != DBNull.Value && Convert.ToBoolean(dr["ISENTERP"]);
                    headdata.TAXNO = dr["TAXNO"] == null ? "" : Convert.ToString(dr["TAXNO"]);

                    headdata.EDICODE = dr["EDICODE"] == null ? "" : Convert.ToString(dr["EDICODE"]);
                    headdata.EDICODE2 = dr["EDICODE2"] == null ? "" : Convert.ToString(dr["EDICODE2"]);
                    headdata.EDICODE3 = dr["EDICODE3"] == null ? "" : Convert.ToString(dr["EDICODE3"]);
                    headdata.ORGANIZATIONCODE = dr["ORGANIZATIONCODE"] == null ? "" : Convert.ToString(dr["ORGANIZATIONCODE"]);
                    headdata.RMBBankAddress = dr["RMBBankAddress"] == null ? "" : Convert.ToString(dr["RMBBankAddress"]);
                    headdata.USDBankAddress = dr["USDBankAddress"] == null ? "" : Convert.ToString(dr["USDBankAddress"]);
                    
                    headdata.OPNAME = dr["OPNAME"] == null ? "" : Convert.ToString(dr["OPNAME"]);
                    // DateTime fields are assigned only when the column is not NULL; otherwise the
                    // entity keeps whatever default it was constructed with.
                    if (dr["OPTIME"] != DBNull.Value)
                        headdata.OPTIME = Convert.ToDateTime(dr["OPTIME"]);
                    headdata.MODIFIEDUSER = dr["MODIFIEDUSER"] == null ? "" : Convert.ToString(dr["MODIFIEDUSER"]);

                    if (dr["MODIFIEDTIME"] != DBNull.Value)
                        headdata.MODIFIEDTIME = Convert.ToDateTime(dr["MODIFIEDTIME"]);
                    // Comes from the subquery column, and is empty when no user gid matches
                    // MODIFIEDUSER.
                    headdata.MODIFIEDUSERNAME = dr["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(dr["MODIFIEDUSERNAME"]);

                    list.Add(headdata);
                }
                dr.Close();
            }
            return list;
        }
        #region 往来单位权限
        /// <summary>
        /// 获得数据权限语句
        /// </summary>
        /// <param name="tb">单号:index编号(默认) 如: order,box等</param>
        /// <param name="userid">用户ID</param>
        /// <param name="username">用户名称</param>
        /// <param name="companyid">用户单位ID</param>
        /// <returns>返回数据字符串</returns>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            // Turns the user's VISIBLERANGE for the module named modExchangesUnit into a WHERE
            // fragment without a leading "and". Every caller joins the fragment with " and ".
            string strResult = "";
            StringBuilder strTemp = new StringBuilder();
            strTemp.Append("SELECT");
            strTemp.Append(" VISIBLERANGE,OPERATERANGE");
            strTemp.Append(" from VW_User_Authority");
            strTemp.Append(" where [NAME]='modExchangesUnit' and USERID=@USERID and ISDELETE=0");
            // Both ranges start at "4", so a user with no matching, non-deleted authority row
            // falls into the closed case and sees no units.
            string visiblerange = "4";
            string operaterange = "4";
            Database DB = DatabaseFactory.CreateDatabase();
            DbCommand cmdRange = DB.GetSqlStringCommand(strTemp.ToString());
            // A null userid is sent as an empty string, so it can only match an authority row
            // whose USERID is empty.
            DB.AddInParameter(cmdRange, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dr = DB.ExecuteReader(cmdRange))
            {
                while (dr.Read())
                {
                    // Only the first row is used, because break stops the loop. OPERATERANGE is
                    // read, but the fragment built below depends on VISIBLERANGE alone.
                    visiblerange = Convert.ToString(dr["VISIBLERANGE"]);//可见范围
                    operaterange = Convert.ToString(dr["OPERATERANGE"]);//操作范围
                    break;
                }
                dr.Close();
            }

            // Single quotes are doubled so each value stays inside the SQL string literal it is
            // placed in; for example, O'Hara becomes O''Hara. A null company or name becomes an
            // empty string.
            string safeCompanyId = (companyid ?? "").Replace("'", "''");
            string safeUserName = (username ?? "").Replace("'", "''");
            // " 1<0" is always false, so the closed range returns no rows.
            if (visiblerange == "4")//关闭
            {
                strResult = " 1<0";
            }
            else if (visiblerange == "3")//个人
            {
                // The personal range requires the same CORPID plus the user name appearing
                // anywhere in SALE, OP, DOC or OPNAME, or in the SHOWNAME of the row's last
                // modifier. With name "wang" and company "C01", a row with CORPID C01 and SALE
                // "wang,li" matches through LIKE '%wang%'. Because this is a substring match, a
                // name also matches longer names that contain it.
                strResult = " CORPID='" + safeCompanyId + "' and (SALE like '%" + safeUserName + "%' or OP like '%" + safeUserName + "%' or DOC like '%" + safeUserName + "%' or [OPNAME] like '%" + safeUserName + "%' or MODIFIEDUSER in(select gid from [user] where SHOWNAME like '%" + safeUserName + "%'))";
            }
            else if (visiblerange == "2")//部门
            {
                // The department range is treated the same as closed and returns no rows.
                strResult = " 1<0";
            }
            else if (visiblerange == "1")//公司
            {
                // The company range limits rows to the user's own CORPID, whatever the person
                // fields hold.
                strResult = " CORPID='" + safeCompanyId + "'";
            }
            else if (visiblerange == "0")//全部
            {
                // The all range yields an always-true fragment, so callers still append " and "
                // followed by a condition that filters nothing.
                strResult = " 1=1 ";
            }

            // Any other value returns an empty string, including a NULL VISIBLERANGE, which
            // Convert.ToString reads as "". Callers then add no visibility filter at all.
            return strResult;
        }
        #endregion

        //写入删除往来单位日志
        public static HcUtility.Comm.DBResult setLog(string GID, string SHORTNAME, string strUserID, string SHOWNAME)
        {
            // Only writes one audit row describing a deleted unit; it deletes nothing itself. It
            // runs in a local transaction opened through SqlHelper rather than the DatabaseFactory
            // connection used by Delete.
            DBResult dbResult = new DBResult();
            Database DB = DatabaseFactory.CreateDatabase();
            using (SqlTransaction st = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // NAME and LOGTYPE are fixed literals, and only the content and creator are
                    // parameters. For SHOWNAME "Admin" and SHORTNAME "ABC", LOGCONTENT becomes
                    // Admin将“ABC”数据删除.
                    string strSql = "insert into sys_log(NAME,LOGTYPE,LOGCONTENT,CREATEUSER) values('删除往来单位信息','删除操作',@LOGCONTENT,@CREATEUSER)";
                    SqlParameter[] logParams = new SqlParameter[]
                    {
                        new SqlParameter("@LOGCONTENT", SHOWNAME + "将“" + SHORTNAME + "”数据删除"),
                        new SqlParameter("@CREATEUSER", strUserID ?? "")
                    };
                    int iResult = SqlHelper.ExecuteNonQuery(st, CommandType.Text, strSql.ToString(), logParams);
                    // Commit is reached only after the insert has returned without throwing.
                    st.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception rolls back the insert and returns a generic failure message,
                    // and the exception detail is not passed on to the caller.
                    st.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "操作出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
                finally
                {
                    // finally also runs on the early return from catch, so
                    // SqlHelper.CloseConnection is called whether the insert succeeds or fails.
                    SqlHelper.CloseConnection();
                }
            }
            // Success is set only on the path where the try block finished without an exception.
            dbResult.Success = true;
            dbResult.Message = "操作数据成功";
            return dbResult;
        }
        //删除往来单位
        public static DBResult Delete(string GID, string SHORTNAME)
        {
            // Deletion is refused when the unit's SHORTNAME appears as CUSTOMERNAME in
            // VW_Settlement. The check matches by name but the delete matches by GID, so callers
            // must pass the GID and SHORTNAME of the same record.
            DBResult dbResult = new DBResult();
            T_ALL_DA da = new T_ALL_DA();
            // SHORTNAME goes into a one-item quoted IN list with its quotes doubled, and a null
            // name is looked up as an empty string.
            string sqlWht = "SELECT top 1 CUSTOMERNAME from VW_Settlement where CUSTOMERNAME in ('" + (SHORTNAME ?? "").Replace("'", "''") + "') group by CUSTOMERNAME";
            string ORIGINALVOYAGENO = da.GetStrSQL("CUSTOMERNAME", sqlWht);
            // Any non-blank text from GetStrSQL counts as the unit being in use. The method then
            // returns before opening a connection for the delete.
            if (ORIGINALVOYAGENO.Trim() != "")
            {
                dbResult.Success = false;
                dbResult.Message = "业务信息中已启用往来单位，不允许删除！";
                return dbResult;
            }
            else
            {
                Database DB = DatabaseFactory.CreateDatabase();
                // The using block disposes the connection on success and also on the early return
                // from catch.
                using (DbConnection dbConnection = DB.CreateConnection())
                {
                    dbConnection.Open();
                    // The single DELETE runs in an explicit transaction on this connection, so a
                    // failure is rolled back before the failure result is returned.
                    DbTransaction dbTransaction = dbConnection.BeginTransaction();
                    try
                    {
                        DbCommand dbCommand = DB.GetSqlStringCommand("delete from [info_client] where GID=@GID");
                        DB.AddInParameter(dbCommand, "@GID", DbType.String, GID ?? "");
                        // Only the info_client row is deleted, and contact rows pointing to it
                        // through LINKID are left in place. A GID that matches nothing affects
                        // zero rows and still reports success.
                        DB.ExecuteNonQuery(dbCommand, dbTransaction);

                        dbTransaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        dbTransaction.Rollback();
                        dbResult.Success = false;
                        dbResult.Message = "删除出现错误，请重试";
                        return dbResult;
                    }
                }
            }
            dbResult.Success = true;
            dbResult.Message = "操作成功";
            return dbResult;
        }

        #endregion

        #region "往来单位联系人"
        //数据库按条件查询数据集合
        public static List<CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitContactEntity> GetDataListContact(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            // The visibility fragment goes inside the IN subquery on info_client, so it limits
            // which units' contacts appear, while strCondition filters the contact rows
            // themselves. With a company range and condition "ISSTOP=0", the statement reads:
            // where LINKID in (SELECT GID FROM [info_client] where 1=1 and  CORPID='C01') and
            // ISSTOP=0.
            string strSql = "select *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=[info_client_contact].MODIFIEDUSER) from info_client_contact where LINKID in (SELECT GID FROM [info_client] where 1=1";
            string strSqlList = GetRangDAStr("index", userid, usercode, companyid);
            if (!string.IsNullOrEmpty(strSqlList))
            {
                strSql = strSql + " and " + strSqlList;
            }
            // The closing parenthesis must be appended before strCondition; otherwise the caller's
            // condition would filter info_client inside the subquery instead of
            // info_client_contact.
            strSql += ")";
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql += " and " + strCondition;
            }
            // When the sort helper returns nothing, contacts are ordered newest MODIFIEDTIME
            // first, then by contact SHOWNAME.
            string sortstring = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql += " order by " + sortstring;
            }
            else
            {
                strSql += " order by MODIFIEDTIME desc,[SHOWNAME]";
            }
            return SetDataContact(strSql);
        }

        /// <summary>
        /// 获取数据填充到实体集合中
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <returns>填充实体(MsExchangesUnitContactEntity)集</returns>
        private static List<CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitContactEntity> SetDataContact(string strSql)
        {
            // Uses the same mapping rules as SetData, applied to contact rows. Text goes through
            // Convert.ToString, flags are false on DBNull, day counts are 0 on DBNull, and date
            // fields keep their default when NULL.
            List<CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitContactEntity> list = new List<CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitContactEntity>();
            Database DB = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = DB.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitContactEntity headdata = new CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitContactEntity();
                    headdata.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);
                    headdata.LINKID = dr["LINKID"] == null ? "" : Convert.ToString(dr["LINKID"]);
                    headdata.CODENAME = dr["CODENAME"] == null ? "" : Convert.ToString(dr["CODENAME"]);
                    headdata.SHOWNAME = dr["SHOWNAME"] == null ? "" : Convert.ToString(dr["SHOWNAME"]);
                    headdata.ADDR = dr["ADDR"] == null ? "" : Convert.ToString(dr["ADDR"]);
                    headdata.EMAIL = dr["EMAIL"] == null ? "" : Convert.ToString(dr["EMAIL"]);
                    headdata.TEL = dr["TEL"] == null ? "" : Convert.ToString(dr["TEL"]);
                    headdata.FAX = dr["FAX"] == null ? "" : Convert.ToString(dr["FAX"]);
                    headdata.MOBILE = dr["MOBILE"] == null ? "" : Convert.ToString(dr["MOBILE"]);
                    headdata.ISFINANCIALSTAFF = dr["ISFINANCIALSTAFF"] != DBNull.Value && Convert.ToBoolean(dr["ISFINANCIALSTAFF"]);
                    headdata.ISOPERATOR = dr["ISOPERATOR"] != DBNull.Value && Convert.ToBoolean(dr["ISOPERATOR"]);
                    headdata.ISSALEMAN = dr["ISSALEMAN"] != DBNull.Value && Convert.ToBoolean(dr["ISSALEMAN"]);
                    headdata.ISOTHER = dr["ISOTHER"] != DBNull.Value && Convert.ToBoolean(dr["ISOTHER"]);
                    // The seven CONTACTTYPE columns are independent flags, so one contact can have
                    // several set at once.
                    headdata.CONTACTTYPE1 = dr["CONTACTTYPE1"] != DBNull.Value && Convert.ToBoolean(dr["CONTACTTYPE1"]);
                    headdata.CONTACTTYPE2 = dr["CONTACTTYPE2"] != DBNull.Value && Convert.ToBoolean(dr["CONTACTTYPE2"]);
                    headdata.CONTACTTYPE3 = dr["CONTACTTYPE3"] != DBNull.Value && Convert.ToBoolean(dr["CONTACTTYPE3"]);
                    headdata.CONTACTTYPE4 = dr["CONTACTTYPE4"] != DBNull.Value && Convert.ToBoolean(dr["CONTACTTYPE4"]);
                    headdata.CONTACTTYPE5 = dr["CONTACTTYPE5"] != DBNull.Value && Convert.ToBoolean(dr["CONTACTTYPE5"]);
                    headdata.CONTACTTYPE6 = dr["CONTACTTYPE6"] != DBNull.Value && Convert.ToBoolean(dr["CONTACTTYPE6"]);
                    headdata.CONTACTTYPE7 = dr["CONTACTTYPE7"] != DBNull.Value && Convert.ToBoolean(dr["CONTACTTYPE7"]);

                    headdata.CREATEUSER = dr["CREATEUSER"] == null ? "" : Convert.ToString(dr["CREATEUSER"]);
                    if (dr["CREATETIME"] != DBNull.Value)
                        headdata.CREATETIME = Convert.ToDateTime(dr["CREATETIME"]);
                    headdata.MODIFIEDUSER = dr["MODIFIEDUSER"] == null ? "" : Convert.ToString(dr["MODIFIEDUSER"]);

                    if (dr["MODIFIEDTIME"] != DBNull.Value)
                        headdata.MODIFIEDTIME = Convert.ToDateTime(dr["MODIFIEDTIME"]);
                    headdata.ISSTOP = dr["ISSTOP"] != DBNull.Value && Convert.ToBoolean(dr["ISSTOP"]);

                    headdata.ISDELETED = dr["ISDELETED"] != DBNull.Value && Convert.ToBoolean(dr["ISDELETED"]);
                    headdata.REMARK = dr["REMARK"] == null ? "" : Convert.ToString(dr["REMARK"]);
                    // The anniversary and birthday dates are optional and are assigned only when
                    // the column holds a value.
                    if (dr["ANNIVERSARY2"] != DBNull.Value)
                        headdata.ANNIVERSARY2 = Convert.ToDateTime(dr["ANNIVERSARY2"]);

                    headdata.AREMARK2 = dr["AREMARK2"] == null ? "" : Convert.ToString(dr["AREMARK2"]);
                    if (dr["BIRTHDAY"] != DBNull.Value)
                        headdata.BIRTHDAY = Convert.ToDateTime(dr["BIRTHDAY"]);
                    if (dr["ANNIVERSARY1"] != DBNull.Value)
                        headdata.ANNIVERSARY1 = Convert.ToDateTime(dr["ANNIVERSARY1"]);

                    headdata.AREMARK1 = dr["AREMARK1"] == null ? "" : Convert.ToString(dr["AREMARK1"]);
                    headdata.ISBIRTHDAY = dr["ISBIRTHDAY"] != DBNull.Value && Convert.ToBoolean(dr["ISBIRTHDAY"]);

                    headdata.ISANNIVERSARY1 = dr["ISANNIVERSARY1"] != DBNull.Value && Convert.ToBoolean(dr["ISANNIVERSARY1"]);
                    headdata.ISANNIVERSARY2 = dr["ISANNIVERSARY2"] != DBNull.Value && Convert.ToBoolean(dr["ISANNIVERSARY2"]);
                    // BIRTHDAYDAY and the two ANNIVERSARYDAY values are integers that become 0
                    // when NULL, so after mapping a stored 0 and a missing value look the same.
                    headdata.BIRTHDAYDAY = dr["BIRTHDAYDAY"] == DBNull.Value ? 0 : Convert.ToInt32(dr["BIRTHDAYDAY"]);

                    headdata.ANNIVERSARYDAY1 = dr["ANNIVERSARYDAY1"] == DBNull.Value ? 0 : Convert.ToInt32(dr["ANNIVERSARYDAY1"]);
                    headdata.ANNIVERSARYDAY2 = dr["ANNIVERSARYDAY2"] == DBNull.Value ? 0 : Convert.ToInt32(dr["ANNIVERSARYDAY2"]);
                    headdata.JOB = dr["JOB"] == null ? "" : Convert.ToString(dr["JOB"]);

                    headdata.SEX = dr["SEX"] == null ? "" : Convert.ToString(dr["SEX"]);
                    headdata.AGE = dr["AGE"] == null ? "" : Convert.ToString(dr["AGE"]);
                    headdata.MARRY = dr["MARRY"] == null ? "" : Convert.ToString(dr["MARRY"]);
                    headdata.CHILDREN = dr["CHILDREN"] == null ? "" : Convert.ToString(dr["CHILDREN"]);

                    headdata.HOBBIES = dr["HOBBIES"] == null ? "" : Convert.ToString(dr["HOBBIES"]);
                    // Comes from the correlated subquery on [user], and is empty when no gid
                    // matches MODIFIEDUSER.
                    headdata.MODIFIEDUSERNAME = dr["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(dr["MODIFIEDUSERNAME"]);
                    list.Add(headdata);
                }
                dr.Close();
            }
            return list;
        }
        /// <summary>
        /// 根据条件获取往来单位联系人信息
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="companyid">往来单位编号</param>
        /// <returns>信息实体</returns>
        public static CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitContactEntity GetDataContact(string condition, string companyid)
        {
            StringBuilder sbSql = new StringBuilder();
            // No visibility fragment is applied here, so any limit to a unit or user must come in
            // through condition.
            sbSql.Append("select *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=[info_client_contact].MODIFIEDUSER) from info_client_contact where 1=1");
            if (!string.IsNullOrEmpty(condition))
            {
                sbSql.Append(" and " + condition);
            }
            // The first matching contact is returned, in whatever order the database yields since
            // no ORDER BY is set. With no match an empty entity is returned, so callers never get
            // null.
            List<CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitContactEntity> listdata = SetDataContact(sbSql.ToString());
            if (listdata.Count > 0)
                return listdata[0];
            else
                return new CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitContactEntity();
        }

        //删除往来单位联系人
        public static DBResult DeleteContact(CalbeRo.MvcShipping.Models.MsExchangesUnit.MsExchangesUnitContactEntity headData, string LINKID)
        {
            // Removes a contact only when both its GID and the given LINKID match, so a contact
            // GID paired with another unit's LINKID deletes nothing and still reports success.
            DBResult dbResult = new DBResult();
            Database DB = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = DB.CreateConnection())
            {
                dbConnection.Open();
                // The delete runs in an explicit transaction on a connection that the using block
                // disposes on both the success and failure paths.
                DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {
                    DbCommand dbCommand = DB.GetSqlStringCommand("delete from [info_client_contact] where GID=@GID and LINKID=@LINKID");
                    DB.AddInParameter(dbCommand, "@GID", DbType.String, headData.GID ?? "");
                    DB.AddInParameter(dbCommand, "@LINKID", DbType.String, LINKID ?? "");
                    // A null GID or LINKID is sent as an empty string, so the delete then matches
                    // only rows holding empty values.
                    DB.ExecuteNonQuery(dbCommand, dbTransaction);
                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception rolls back the delete and returns a generic failure message
                    // without the exception detail.
                    dbTransaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试";
                    return dbResult;
                }
            }
            // Success is reported whenever the statement ran without throwing, even when it
            // affected no rows.
            dbResult.Success = true;
            dbResult.Message = "操作成功";
            return dbResult;
        }
        #endregion
    }
}

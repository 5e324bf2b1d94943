/*
 * Reads and deletes rows of sys_bank, each paired with the display name of the user who last
 * modified it. GetDataList and GetData append a caller-supplied condition to a fixed SELECT and
 * pass the text to SetData, which maps every row from the default Enterprise Library database.
 * GetDataList also orders the rows, while GetData keeps only the first. Delete first counts
 * ch_fee_settlement rows that reference the account and refuses while any exist; only then does it
 * remove the row inside a transaction. Outcomes are returned as DBResult values rather than
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Transactions;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.MsCodeOpDef;
using CalbeRo.MvcShipping.Models.MsCodeDuiTemplate;
using CalbeRo.EntityDA;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.MsCompanysAccount;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.MvcShipping.DAL.MsCompanysAccountDAL
{
    public class MsCompanysAccountDAL
    {

        /// <summary>
        /// 查询账户管理列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static List<MsCompanysAccount> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();

            // MODIFIEDUSERNAME comes from a subquery that takes the SHOWNAME of the first [user]
            // row whose gid equals MODIFIEDUSER. When no user matches it is NULL, which maps to an
            // empty string. "where 1=1" lets the optional condition begin with " and ".
            strSql.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=sys_bank.MODIFIEDUSER) from sys_bank where 1=1");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition is raw SQL text from the caller and is appended unchanged.
                strSql.Append(" and " + strCondition);
            }
            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                // Without usable sort text, rows are ordered by CODENAME and then MODIFIEDTIME.
                strSql.Append(" order by CODENAME,MODIFIEDTIME");
            }
            return SetData(strSql);

        }


        public static MsCompanysAccount GetData(string condition, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=sys_bank.MODIFIEDUSER) from sys_bank where 1=1");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }
            // No ORDER BY is added here, so when several rows match, the database decides which
            // one comes first. No match returns a new, empty MsCompanysAccount rather than null.
            List<MsCompanysAccount> dataList = SetData(strSql);
            if (dataList.Count > 0) return dataList[0];
            else
                return new MsCompanysAccount();
        }



        /// <summary>
        /// 对象赋值
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsCompanysAccount> SetData(StringBuilder strSql)
        {
            List<MsCompanysAccount> lists = new List<MsCompanysAccount>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsCompanysAccount account = new MsCompanysAccount();
                    // Convert.ToString maps a DBNull column value to an empty string, so the text
                    // properties end up non-null.
                    account.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);
                    account.LINKID = dr["LINKID"] == null ? "" : Convert.ToString(dr["LINKID"]);
                    account.CODENAME = dr["CODENAME"] == null ? "" : Convert.ToString(dr["CODENAME"]);
                    account.CURRENCY = dr["CURRENCY"] == null ? "" : Convert.ToString(dr["CURRENCY"]);
                    account.BANKNAME = dr["BANKNAME"] == null ? "" : Convert.ToString(dr["BANKNAME"]);
                    account.ACCOUNT = dr["ACCOUNT"] == null ? "" : Convert.ToString(dr["ACCOUNT"]);
                    account.ACCOUNTNAME = dr["ACCOUNTNAME"] == null ? "" : Convert.ToString(dr["ACCOUNTNAME"]);
                    account.SUBJECTCODE = dr["SUBJECTCODE"] == null ? "" : Convert.ToString(dr["SUBJECTCODE"]);
                    account.REMARK = dr["REMARK"] == null ? "" : Convert.ToString(dr["REMARK"]);
                    account.FINANCESOFTCODE = dr["FINANCESOFTCODE"] == null ? "" : Convert.ToString(dr["FINANCESOFTCODE"]);
                    account.CREATEUSER = dr["CREATEUSER"] == null ? "" : Convert.ToString(dr["CREATEUSER"]);
                    // Date columns are assigned only when they are not DBNull. A NULL CREATETIME
                    // or MODIFIEDTIME leaves the property at the value a new MsCompanysAccount
                    // starts with.
                    if (dr["CREATETIME"] != DBNull.Value) account.CREATETIME = Convert.ToDateTime(dr["CREATETIME"]);
                    account.MODIFIEDUSER = dr["MODIFIEDUSER"] == null ? "" : Convert.ToString(dr["MODIFIEDUSER"]);
                    if (dr["MODIFIEDTIME"] != DBNull.Value) account.MODIFIEDTIME = Convert.ToDateTime(dr["MODIFIEDTIME"]);
                    // MODIFIEDUSERNAME is the subquery alias, not a sys_bank column. Any SQL
                    // passed to SetData must select it, along with every other column read here,
                    // or the reader indexer throws.
                    account.MODIFIEDUSERNAME = dr["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(dr["MODIFIEDUSERNAME"]);
                    account.CWGLACCID = dr["CWGLACCID"] == null ? "" : Convert.ToString(dr["CWGLACCID"]);
                    account.ISSTOP = dr["ISSTOP"] == null ? "" : Convert.ToString(dr["ISSTOP"]);
                    account.BANKNAME2 = dr["BANKNAME2"] == null ? "" : Convert.ToString(dr["BANKNAME2"]);
                    lists.Add(account);
                }
                dr.Close();
            }
            return lists;
        }





        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static DBResult Delete(MsCompanysAccount headData,string LINKID)
        {
            DBResult dbr = new DBResult();
            //检查结算里有没有使用账户
            T_ALL_DA TDA = new T_ALL_DA();
            // headData and its GID must be non-null because GID is dereferenced here. Quotes are
            // doubled so the id stays inside both literals of the usage query.
            string accountGid = headData.GID.ToString().Trim().Replace("'", "''");
            string SQL = "SELECT count(*) as inum from [ch_fee_settlement] where ACCOUNTRMB='" + accountGid + "' or ACCOUNTUSD='" + accountGid + "'";
            // GetStrSQL returns the count as text, which is parsed; a non-numeric result throws
            // before anything is deleted. For example, an account used as ACCOUNTRMB in one
            // settlement and as ACCOUNTUSD in another counts 2 and is refused.
            int iinum = int.Parse(TDA.GetStrSQL("inum", SQL));
            if (iinum > 0)
            {
                dbr.Success = false;
                dbr.Message = "账户已在结算时使用，不允许删除！";
                return dbr;
            }
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // The delete runs in its own transaction. Any exception rolls it back and is
                // reported through the DBResult instead of being thrown. The usage check above
                // runs outside this transaction.
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand command;
                    command = db.GetSqlStringCommand("delete from [sys_bank] where GID=@GID");
                    // The GID is bound as a parameter. Deleting a GID that no longer exists still
                    // reports success.
                    db.AddInParameter(command, "@GID", DbType.String, headData.GID);
                    db.ExecuteNonQuery(command, trans);
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbr.Success = false;
                    dbr.Message = "删除出现错误，请重试";
                    return dbr;
                }
            }
            dbr.Success = true;
            dbr.Message = "操作成功";
            return dbr;
        }

    }
}

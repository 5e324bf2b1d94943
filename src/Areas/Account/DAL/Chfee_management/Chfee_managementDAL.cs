/*
 * Reads fee-management header records and their detail lines from the database into model lists,
 * and deletes all detail lines of one fee. GetDataList and GetBodyList each build a fixed SELECT,
 * append the caller's filter text, and pass the SQL to SetData or BodySetData. Those run the query
 * on the default configured database and copy each row into a new model object. GetData is a thin
 * wrapper over GetDataList that returns a single record. DeleteDetail runs its one delete inside
 * its own connection and transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using HcUtility.Comm;
using CalbeRo.Areas.Account.Models.Chfee_management;

namespace CalbeRo.Areas.Account.DAL.Chfee_management
{
    public class Chfee_managementDAL
    {
        /// <summary>
        /// 取得资料列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<C_Mmb> GetDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT Feeid,FEESTATUS,FEETYPE,AMOUNT,dbo.trimdate(FEEDATE) FEEDATE ");
            strSql.Append(" ,dbo.trimdate(CREATEDATE) CREATEDATE,CREATOR,VOUCHERNO,case cm.ISVOU when 1 then '是' else '否' end as ISVOU,dbo.trimdate(AUDITDATE) AUDITDATE,AUDITOR ");
            strSql.Append(" ,OPERATORSIDE,BILLINGDATE,REMARK,cm.currency,cm.exchangerate ");
            // TimeMark is cast to bigint in SQL so the reader returns a number that
            // Convert.ToDecimal in SetData can read.
            strSql.Append(" ,convert(bigint ,cm.TimeMark) as TimeMark,ACCDATE ");
            // Each scalar subquery adds a display name next to its code. When there is no match it
            // yields NULL, which Convert.ToString turns into an empty string.
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=cm.FeeStatus) as FeeStatus_Ref ");
            strSql.Append(" ,(select ACCNAME from cw_accitems where accid=cm.OPERATORSIDE) as OPERATORSIDE_Ref ");
            strSql.Append(" ,case FEETYPE when 1 then '收入' else '支出' end as FeeType_Ref");
            // The comparison `<>1` also drops rows whose ISDELETE is NULL, because a comparison
            // with NULL is never true.
            strSql.Append(" FROM ch_fee_management cm where cm.ISDELETE<>1 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The filter is joined with "and" after the soft-delete test, so callers pass a
                // bare predicate such as "cm.Feeid='A1'", used exactly as given.
                strSql.Append(" and " + strCondition);
            }
            return SetData(strSql);
        }

        public static C_Mmb GetData(string condition)
        {
            // Returns the first row in whatever order the database gives, since the query has no
            // ORDER BY, or an empty new C_Mmb when nothing matches. Callers therefore never
            // receive null.
            List<C_Mmb> item = GetDataList(condition);
            if(item.Count>0)
                return item[0];
            else
                return new C_Mmb();
        }

        private static List<C_Mmb> SetData(StringBuilder strSql)
        {
            List<C_Mmb> tempArray = new List<C_Mmb>();
            // With no name given, the Enterprise Library factory returns the default database from
            // configuration.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader sdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (sdr.Read())
                {
                    C_Mmb item = new C_Mmb();
                    // Each key must match a column name or alias in the SELECT, or the reader
                    // throws. NULL values become empty strings.
                    item.Feeid = Convert.ToString(sdr["Feeid"]);
                    item.FEESTATUS = Convert.ToString(sdr["FEESTATUS"]);
                    item.FEETYPE = Convert.ToString(sdr["FEETYPE"]);
                    item.AMOUNT = Convert.ToString(sdr["AMOUNT"]);
                    item.FEEDATE = Convert.ToString(sdr["FEEDATE"]);
                    item.CREATEDATE = Convert.ToString(sdr["CREATEDATE"]);
                    item.CREATOR = Convert.ToString(sdr["CREATOR"]);
                    item.VOUCHERNO = Convert.ToString(sdr["VOUCHERNO"]);
                    item.ISVOU = Convert.ToString(sdr["ISVOU"]);
                    item.AUDITDATE = Convert.ToString(sdr["AUDITDATE"]);
                    item.AUDITOR = Convert.ToString(sdr["AUDITOR"]);
                    item.OPERATORSIDE = Convert.ToString(sdr["OPERATORSIDE"]);
                    item.OPERATORSIDE_Ref = Convert.ToString(sdr["OPERATORSIDE_Ref"]);
                    item.REMARK = Convert.ToString(sdr["REMARK"]);
                    // TimeMark is the only field not read through Convert.ToString, so a NULL here
                    // throws instead of becoming empty.
                    item.TimeMark = Convert.ToDecimal(sdr["TimeMark"]);
                    item.FeeStatus_Ref = Convert.ToString(sdr["FeeStatus_Ref"]);
                    item.FeeType_Ref = Convert.ToString(sdr["FeeType_Ref"]);
                    item.CURRENCY = Convert.ToString(sdr["CURRENCY"]);
                    item.EXCHANGERATE = Convert.ToString(sdr["EXCHANGERATE"]);
                    item.ACCDATE = Convert.ToString(sdr["ACCDATE"]);
                    tempArray.Add(item);
                }
                sdr.Close();
            }
            return tempArray;
        }


		/// <summary>
		/// 取得资料列表
		/// </summary>
		/// <param name="strCondition"></param>
		/// <returns></returns>
		public static List<C_MBodymb> GetBodyList(string strCondition)
		{
			StringBuilder strSql = new StringBuilder();
			// SELECT * means BodySetData depends on the table's own column names, such as gid,
			// CUSTOMERSIDE, CUSTBANK and CUSTACCOUNT.
			strSql.Append(" SELECT * ");
			strSql.Append(" ,(select ACCNAME from cw_accitems where accid=cfm.feename) as Feenameref ");
			strSql.Append(" ,(select voucherno from ch_fee_management where Feeid=cfm.Feeid) as Voucherno ");
			strSql.Append(" ,(select deptname from sys_dept where gid=cfm.deptgid) as deptname ");
			strSql.Append(" FROM ch_fee_Mbody cfm ");
			if (!string.IsNullOrEmpty(strCondition))
			{
				// Here the filter follows "where" instead of "and", and there is no ISDELETE test,
				// so callers supply the whole predicate and get every matching detail row.
				strSql.Append(" where " + strCondition);
			}
			return BodySetData(strSql);
		}

		private static List<C_MBodymb> BodySetData(StringBuilder strSql)
		{
			List<C_MBodymb> tempArray = new List<C_MBodymb>();
			Database db = DatabaseFactory.CreateDatabase();
			using (IDataReader sdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
			{
				while (sdr.Read())
				{
					C_MBodymb item = new C_MBodymb();
					item.gid = Convert.ToString(sdr["gid"]);
					item.Feeid = Convert.ToString(sdr["Feeid"]);
					item.CUSTOMERSIDE = Convert.ToString(sdr["CUSTOMERSIDE"]);
					item.FEENAME = Convert.ToString(sdr["FEENAME"]);
					item.AMOUNT = Convert.ToString(sdr["AMOUNT"]);
					item.REMARK = Convert.ToString(sdr["REMARK"]);
					item.FEENAMEREF = Convert.ToString(sdr["FEENAMEREF"]);
					item.DEPTGID = Convert.ToString(sdr["DEPTGID"]);
					item.DEPTNAME = Convert.ToString(sdr["DEPTNAME"]);
					item.VOUCHERNO = Convert.ToString(sdr["VOUCHERNO"]);
					item.CUSTBANK = Convert.ToString(sdr["CUSTBANK"]);
					item.CUSTACCOUNT = Convert.ToString(sdr["CUSTACCOUNT"]);
					tempArray.Add(item);
				}
				sdr.Close();
			}
			return tempArray;
		}

		/// <summary>
		/// 删除明细
		/// </summary>
		/// <returns></returns>
		public static DBResult DeleteDetail(string bsno)
		{
			DBResult result = new DBResult();
			Database db = DatabaseFactory.CreateDatabase();
			using (DbConnection con = db.CreateConnection())
			{
				con.Open();
				DbTransaction tran = con.BeginTransaction();
				try
				{
					DbCommand cmd = db.GetSqlStringCommand("delete from ch_fee_Mbody where Feeid=@Feeid");
					// A null bsno becomes an empty string, so the delete matches only rows whose
					// Feeid is empty.
					db.AddInParameter(cmd, "@Feeid", DbType.String, bsno ?? string.Empty);
					db.ExecuteNonQuery(cmd, tran);

					tran.Commit();
				}
				catch (Exception)
				{
					// Any failure rolls back and returns a generic failure message, and the
					// exception is discarded. Success is set only after a commit.
					tran.Rollback();
					result.Success = false;
					result.Message = "删除出现错误，请重试或联系系统管理员";
					return result;
				}
			}
			result.Success = true;
			result.Message = "操作成功";
			return result;
		}
    }
}

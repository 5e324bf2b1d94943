/*
 * Reads and deletes records of a receipt batch table (op_airn_RECEIPTWMS) and related tables
 * through the Enterprise Library database factory, building SQL text from caller-supplied
 * condition fragments. Each public query method builds a select statement, appends " where " plus
 * the caller's condition when one is given, and sometimes an order by clause. It then hands the
 * builder to a private reader method that copies columns into one model object per row. GetData
 * reuses GetDataList and keeps only its first row. Every method creates its own Database instance,
 * so calls share no state and can be made in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;

namespace CalbeRo.MvcShipping.DAL.MsOpAirnDAL
{
    /// <summary>
    /// Has only static methods and no fields, so callers never create an instance.
    /// </summary>
    public class MsOpAirn_RECEIPTWMSDAL
    {
        /// <summary>
        /// strCondition is appended verbatim after " where ", so it must be a complete SQL
        /// predicate over op_airn_RECEIPTWMS columns; a null or empty condition returns every row.
        /// When the sort string resolves to nothing, rows come newest OPDATE first.
        /// </summary>
        public static List<CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTWMSmb> GetDataList(string strCondition, string sort = null)
        {           
            StringBuilder sb = new StringBuilder();
            // Converting TimeMark to bigint gives SetData a numeric value it can pass to
            // Convert.ToDecimal.
            sb.Append(" select convert(bigint ,TimeMark) as TimeMark");
            // CUSTCODE comes from a subquery that matches info_client.shortname to this row's
            // CUSTOMERNAME; with no match it is NULL and ends up as an empty string, and if
            // several clients share that shortname the subquery returns more than one value and
            // SQL Server rejects the query.
            sb.Append(" ,GID,(select codename FROM info_client where shortname=CUSTOMERNAME) CUSTCODE");
            sb.Append(" ,CUSTOMERNAME,RTYPE,FIRSTCODE,STARTNO,ENDNO,RCOUNT,ISBAOCANG,DEPTGID,OP,OPDATE,REMARK,STATUS");
            sb.Append(" from op_airn_RECEIPTWMS");
            if (!string.IsNullOrEmpty(strCondition))
            {
                sb.Append(" where " + strCondition);
            }
            // The sort argument is turned into SQL by DatasetSort.Getsortstring and its result is
            // appended as is.
            string sortR = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort); 
            if (!string.IsNullOrEmpty(sortR))
            {
                sb.Append(" order by " + sortR);
            }
            else
            {
                sb.Append(" order by OPDATE desc");
            }
            return SetData(sb);
        }

        /// <summary>
        ///  取得一单表记录
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public static CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTWMSmb GetData(string condition)
        {
            // An empty sort is passed, so whenever Getsortstring yields nothing for it, the first
            // row returned is the newest by OPDATE.
            string sort = "";

            List<CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTWMSmb> lResults = GetDataList(condition, sort);
            // No match yields a new, empty model rather than null, so callers have to inspect a
            // field such as GID to detect a miss.
            if (lResults.Count > 0)
                return lResults[0];
            else
                return new CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTWMSmb();
        }


        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="strSql">SQL参数</param>
        /// <returns></returns>
        private static List<CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTWMSmb> SetData(StringBuilder strSql)
        {
            List<CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTWMSmb> listReturn = new List<CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTWMSmb>();
            // CreateDatabase with no name uses the default database from configuration.
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTWMSmb model = new CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTWMSmb();


                    // Convert.ToString turns a database NULL into an empty string, so these text
                    // properties are never null.
                    model.GID = Convert.ToString(dr["GID"]);
                    model.CUSTCODE = Convert.ToString(dr["CUSTCODE"]); 
                    model.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    model.RTYPE = Convert.ToString(dr["RTYPE"]);
                    model.FIRSTCODE = Convert.ToString(dr["FIRSTCODE"]);
                    model.STARTNO = Convert.ToString(dr["STARTNO"]);
                    model.ENDNO = Convert.ToString(dr["ENDNO"]);
                    model.RCOUNT = Convert.ToString(dr["RCOUNT"]);
                    model.ISBAOCANG = Convert.ToString(dr["ISBAOCANG"]);
                    model.DEPTGID = Convert.ToString(dr["DEPTGID"]);
                    model.OP = Convert.ToString(dr["OP"]);
                    model.OPDATE = Convert.ToString(dr["OPDATE"]);
                    model.REMARK = Convert.ToString(dr["REMARK"]);
                    model.STATUS = Convert.ToString(dr["STATUS"]);

                    // Unlike the text columns, a NULL TimeMark cannot be converted to decimal and
                    // makes the read throw.
                    model.TimeMark = Convert.ToDecimal(dr["TimeMark"]);
                    
                    listReturn.Add(model);
                }
                // Closing here happens before the using block disposes the reader, which would
                // also close it.
                dr.Close();
            }
            return listReturn;
        }


        /// <summary>
        /// 取得表体记录
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTmb> GetBodyList(string strCondition, string sort = null)
        {
            // Detail rows of op_airn_RECEIPT are linked to their parent batch by R.BSNO = RW.GID
            // to pick up CUSTOMERNAME. Because of the left join, rows without a parent are still
            // returned, with CUSTOMERNAME empty. No order by is appended, so row order is whatever
            // the server returns.
            StringBuilder sb = new StringBuilder();

            // TOTALNO joins FIRSTCODE and RECEIPTNO with a dash, for example "781" and "12345678"
            // give "781-12345678"; if either part is NULL, SQL Server's default null concatenation
            // makes the whole value NULL, which is read as an empty string.
            sb.Append("select R.*,RW.CUSTOMERNAME,R.firstcode+'-'+R.RECEIPTNO TOTALNO");
            sb.Append(" from op_airn_RECEIPT R  ");
            sb.Append(" left join op_airn_RECEIPTWMS RW on RW.GID=R.BSNO ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                sb.Append(" where " + strCondition);
            }

            return SetBody(sb);
        }
        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="strSql">SQL参数</param>
        /// <returns></returns>
        private static List<CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTmb> SetBody(StringBuilder strSql)
        {
            List<CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTmb> listReturn = new List<CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTmb model = new CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTmb();

                    // Columns are looked up by name, so R.* must supply GID, BSNO, FIRSTCODE,
                    // RECEIPTNO, RTYPE, ISBAOCANG, RSTATUS, OP, OPDATE and REMARK, or the lookup
                    // fails.
                    model.GID = Convert.ToString(dr["GID"]);
                    model.BSNO = Convert.ToString(dr["BSNO"]);
                    
                    model.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    model.FIRSTCODE = Convert.ToString(dr["FIRSTCODE"]);
                    model.RECEIPTNO = Convert.ToString(dr["RECEIPTNO"]);
                    model.RTYPE = Convert.ToString(dr["RTYPE"]);
                    model.ISBAOCANG = Convert.ToString(dr["ISBAOCANG"]);
                    model.RSTATUS = Convert.ToString(dr["RSTATUS"]);

                    model.OP = Convert.ToString(dr["OP"]);
                    model.OPDATE = Convert.ToString(dr["OPDATE"]);
                    model.REMARK = Convert.ToString(dr["REMARK"]);

                    model.TOTALNO = Convert.ToString(dr["TOTALNO"]);
                    
                    listReturn.Add(model);
                }
                dr.Close();
            }
            return listReturn;
        }

        /// <summary>
        /// 订舱单详情
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTDOmb> GetDoList(string strCondition, string sort = null)
        {
            // Freight detail rows are joined to the load and discharge airports, their plan and
            // their cargo name. Labels are built as code plus name, so a port with PORTID "ABC"
            // and name "Name" gives PORTLOADID_REF "ABC-Name". An unmatched join leaves its label
            // NULL.
            StringBuilder sb = new StringBuilder();
            sb.Append("select D.*,CN.CODENAME+'_'+CN.CNNAME CARGO_CODE,CN.CNNAME CARGO_NAME,P.CUSTCODE,P1.PORTID+'-'+P1.PORTCNAME PORTLOADID_REF,P2.PORTID+'-'+P2.PORTCNAME PORTDISCHARGEID_REF");
            sb.Append(",P1.PORTCNAME PORTCNAME1,P2.PORTCNAME PORTCNAME2");
            sb.Append(" from OpAirn_Freight_Detail D  ");
            sb.Append(" left join code_air_port P1 on P1.PORTID=D.PORTLOADID ");
            sb.Append(" left join code_air_port P2 on P2.PORTID=D.PORTDISCHARGEID ");
            sb.Append(" left join OpAirn_FreightPLAN P on P.GID=D.PLAN_GID ");
            sb.Append(" left join Import_Cargoname cn on cn.GID=D.CARGOGID ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                sb.Append(" where " + strCondition);
            }

            string sortA = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort); 
            if (!string.IsNullOrEmpty(sortA))
            {
                sb.Append(" order by " + sortA);
            }
            else
            {
                // Without a usable sort, rows are ordered by STARTDATE ascending, then CUSTCODE
                // descending.
                sb.Append(" order by STARTDATE,CUSTCODE desc");
            }
            return SetDoData(sb);
            
        }


        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="strSql">SQL参数</param>
        /// <returns></returns>
        private static List<CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTDOmb> SetDoData(StringBuilder strSql)
        {
            List<CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTDOmb> listReturn = new List<CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTDOmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTDOmb model = new CalbeRo.MvcShipping.Models.MsOpAirn.MsOpAirn_RECEIPTDOmb();

                    // The returned list holds one model per detail row, each carrying that row's
                    // GID.
                    model.GID = Convert.ToString(dr["GID"]);
                    
                    listReturn.Add(model);
                }
                dr.Close();
            }
            return listReturn;
        }

        /// <summary>
        /// Deletes every op_airn_RECEIPT row whose BSNO equals bsno, passing the value as a
        /// parameter, and reports the outcome through a DBResult instead of throwing.
        /// </summary>
        public static DBResult DeleteDetail(string bsno)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();

            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // Passing tran to ExecuteNonQuery runs the delete on this transaction's
                // connection, so the commit or rollback below covers it.
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmd1 = db.GetSqlStringCommand("delete from op_airn_RECEIPT where BSNO=@BSNO");
                    db.AddInParameter(cmd1, "@BSNO", DbType.String, bsno);
                    db.ExecuteNonQuery(cmd1, tran);
                    tran.Commit();
                }
                catch (Exception)
                {
                    // Any failure in the delete or commit is rolled back and returned as Success =
                    // false with a message; the exception itself is not passed on.
                    tran.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            // Reached only after a successful commit; deleting zero rows still counts as success.
            dbResult.Success = true;
            dbResult.Message = "操作成功";
            return dbResult; 
        }

        /// <summary>
        /// 获取行数
        /// </summary>
        /// <param name="strCondition">Where条件</param>
        /// <returns>行数</returns>
        public static int GetRdCount(string strCondition)
        {
            // Counts rows of the op_airn table, not the receipt tables. strCondition must not be
            // null because it is trimmed before the check, and an empty or blank condition counts
            // every row. NOLOCK lets the read proceed without waiting on locks, so it may include
            // uncommitted rows.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT Count(BSNO) AS CT from op_airn (NOLOCK) ");
            if (strCondition.Trim() != string.Empty)
            {
                sb.Append(" where " + strCondition);
            }
            int count = 0;

            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, sb.ToString()))
            {
                while (dr.Read())
                {
                    // A count query returns a single row, so this loop assigns once; if no row
                    // came back the result would stay 0.
                    count = Convert.ToInt32(dr["CT"]);
                }
                dr.Close();
            }
            return count;
        }

        // 判断是否在费用表中存在
        public static bool GetFeeCount(string BSNO)
        {
            // Returns true when ch_fee holds at least one row with this BSNO; for example, three
            // matching rows give cnt 3 and true, while none give 0 and false.
            bool rs = false;
            StringBuilder sb = new StringBuilder();
            sb.Append("Select count(*) as count ");
            sb.Append(" from ch_fee ");
            sb.Append(" where BSNO=@BSNO");
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand cmd = database.GetSqlStringCommand(sb.ToString());
            // BSNO is bound as a parameter here rather than concatenated into the SQL text.
            database.AddInParameter(cmd, "@BSNO", DbType.String, BSNO);
            using (IDataReader dr = database.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    int cnt = Convert.ToInt32(dr["count"]);
                    if(cnt>0)
                    {
                        rs = true;
                    }
                    
                }
                dr.Close();
            }
            return rs;
        }

    }
}

/*
 * Reads the two audit-trail tables, Import_AuditStatus and Import_AuditStatus_Body, into lists of
 * AuditStatusmb and AuditStatus_Bodymb models. Both static methods build the same kind of query: a
 * fixed column list, an optional WHERE expression from the caller, and a fixed order by GID. Each
 * call opens the default configured database through DatabaseFactory and streams the rows with a
 * data reader. Every column is copied into the model as a string. No state is shared between
 * calls, and the two methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.Import.Models.audit;

namespace CalbeRo.Areas.Import.DAL.audit
{
    /// <summary>
    /// 预校验预审(外贸): 清单状态轨迹 Import_AuditStatus 与轨迹表体 Import_AuditStatus_Body
    /// </summary>
    public class auditDAL
    {
        /// <summary>
        /// 状态轨迹列表
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns>结果列表</returns>
        public static List<AuditStatusmb> GetAuditStatusList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select GID,BSNO,RECEIPTNAME,MODIFIEDTIME,MODIFIEDUSER,AUDITSTATUS,CZSTATUS from Import_AuditStatus");
            // strCondition is inserted verbatim after "where", so it must be a complete SQL
            // boolean expression over this table's columns; null or empty returns every row.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Rows always come back sorted by GID, not by MODIFIEDTIME, so callers wanting a time
            // order must sort again.
            strSql.Append(" order by GID");

            List<AuditStatusmb> list = new List<AuditStatusmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    AuditStatusmb m = new AuditStatusmb();
                    // Convert.ToString turns a NULL column into an empty string, so no model
                    // property is ever null; a date-typed MODIFIEDTIME becomes text in the
                    // process's current culture format.
                    m.GID = Convert.ToString(reader["GID"]);
                    m.BSNO = Convert.ToString(reader["BSNO"]);
                    m.RECEIPTNAME = Convert.ToString(reader["RECEIPTNAME"]);
                    m.MODIFIEDTIME = Convert.ToString(reader["MODIFIEDTIME"]);
                    m.MODIFIEDUSER = Convert.ToString(reader["MODIFIEDUSER"]);
                    m.AUDITSTATUS = Convert.ToString(reader["AUDITSTATUS"]);
                    m.CZSTATUS = Convert.ToString(reader["CZSTATUS"]);
                    list.Add(m);
                }
                reader.Close();
            }
            return list;
        }

        /// <summary>
        /// 轨迹表体列表
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns>结果列表</returns>
        public static List<AuditStatus_Bodymb> GetAuditStatusBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // Same query shape as GetAuditStatusList, except that body rows carry LINKID in place
            // of RECEIPTNAME.
            strSql.Append("select GID,BSNO,LINKID,MODIFIEDTIME,MODIFIEDUSER,AUDITSTATUS,CZSTATUS from Import_AuditStatus_Body");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // As above, the condition text is used as-is and an empty one lists the whole body
                // table.
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" order by GID");

            List<AuditStatus_Bodymb> list = new List<AuditStatus_Bodymb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    AuditStatus_Bodymb m = new AuditStatus_Bodymb();
                    m.GID = Convert.ToString(reader["GID"]);
                    m.BSNO = Convert.ToString(reader["BSNO"]);
                    m.LINKID = Convert.ToString(reader["LINKID"]);
                    m.MODIFIEDTIME = Convert.ToString(reader["MODIFIEDTIME"]);
                    m.MODIFIEDUSER = Convert.ToString(reader["MODIFIEDUSER"]);
                    m.AUDITSTATUS = Convert.ToString(reader["AUDITSTATUS"]);
                    m.CZSTATUS = Convert.ToString(reader["CZSTATUS"]);
                    list.Add(m);
                }
                reader.Close();
            }
            return list;
        }
    }
}

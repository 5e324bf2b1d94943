/*
 * Reads quotations and their detail and carrier rows through ModelReader, which fills model
 * properties from result columns of the same name. GetDataList and GetData share the HeadFields
 * select, so list rows and a single fetch carry the same computed columns. Condition and sort
 * texts are appended as SQL fragments. Only GetFeeCount binds a parameter, and ExecSql runs
 * whatever statement it is given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.Models.CRM_QUOTATION;
using CalbeRo.MvcShipping.Models.CRM_QUOTATION_DETAIL;
using CalbeRo.MvcShipping.Models.CRM_QUOTATION_CARRIER;

namespace CalbeRo.MvcShipping.DAL.CRM_QUOTATIONDAL
{
    /// <summary>
    /// 询价、报价单(CRM_QUOTATION)与它的报价明细(crm_quotation_detail)、报价船公司(CRM_QUOTATION_CARRIER)。
    /// 明细和船公司行以LINKGID指向报价单的GID。
    /// </summary>
    public class CRM_QUOTATIONDAL
    {
        /// <summary>
        /// BLSTATUS_REF maps '0', '1' and '2' to their labels and anything else to an empty string.
        /// The two port columns fall back to the stored code when no port row matches. TEL and
        /// EMAIL come from the first contact matching both the client GID and CONTACTNAME, and are
        /// NULL when none matches.
        /// </summary>
        private const string HeadFields = "SELECT CQ.*"
            + ",(CASE CQ.BLSTATUS WHEN '0' THEN '新建' WHEN '1' THEN '已询价' WHEN '2' THEN '审核中' ELSE '' END) as BLSTATUS_REF"
            + ",isnull((select top 1 PORT from code_loadport where PORTID=CQ.PORTLOAD),CQ.PORTLOAD) as PORTLOAD_REF"
            + ",isnull((select top 1 PORT from code_disport where PORTID=CQ.PORTDISCHARGE),CQ.PORTDISCHARGE) as PORTDISCHARGE_REF"
            + ",(select top 1 TEL from info_client_contact where LINKID=CQ.CLIENTGID and SHOWNAME=CQ.CONTACTNAME) as TEL"
            + ",(select top 1 EMAIL from info_client_contact where LINKID=CQ.CLIENTGID and SHOWNAME=CQ.CONTACTNAME) as EMAIL"
            + " from CRM_QUOTATION CQ";

        /// <summary>
        /// 报价单列表；load为"true"时(打开页面的第一次查询)只取前200条
        /// </summary>
        public static List<CRM_QUOTATIONmb> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null, string load = null)
        {
            StringBuilder strSql = new StringBuilder();
            // Substring(7) drops the leading "SELECT " so the short form reads "SELECT top 200
            // CQ.*...", which means HeadFields must keep that exact start. Any load value other
            // than "true", including null, reads every matching row.
            strSql.Append(load == "true" ? "SELECT top 200 " + HeadFields.Substring(7) : HeadFields);
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" where " + strCondition);
            string strSort = DatasetSort.Getsortstring(sort);
            strSql.Append(" order by " + (string.IsNullOrEmpty(strSort) ? "CQ.CREATETIME desc" : strSort));
            return ModelReader.GetList<CRM_QUOTATIONmb>(strSql.ToString());
        }

        /// <summary>
        /// 取一张报价单(条件可用别名CQ)；没有时为null
        /// </summary>
        public static CRM_QUOTATIONmb GetData(string condition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(HeadFields);
            if (!string.IsNullOrEmpty(condition))
                strSql.Append(" where " + condition);
            List<CRM_QUOTATIONmb> list = ModelReader.GetList<CRM_QUOTATIONmb>(strSql.ToString());
            // There is no order by, so when several rows match, which one comes first is left to
            // the database; the condition should pick out one quotation.
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// 报价明细，带上报价单的客户简称
        /// </summary>
        public static List<CRM_QUOTATION_DETAILmb> GetDetailList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT D.*,D.CARRIER as CARRIER_REF");
            strSql.Append(",(select top 1 SHORTNAME from CRM_QUOTATION where GID=D.LINKGID) as SHORTNAME");
            strSql.Append(" from crm_quotation_detail D");
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" where " + strCondition);
            strSql.Append(" order by D.CARRIER,D.FEENAME");
            return ModelReader.GetList<CRM_QUOTATION_DETAILmb>(strSql.ToString());
        }

        /// <summary>
        /// 报价船公司
        /// </summary>
        public static List<CRM_QUOTATION_CARRIERmb> GetCARRIERList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT * from CRM_QUOTATION_CARRIER");
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" where " + strCondition);
            strSql.Append(" order by CARRIER");
            return ModelReader.GetList<CRM_QUOTATION_CARRIERmb>(strSql.ToString());
        }

        /// <summary>
        /// 报价单下是否已有报价明细
        /// </summary>
        public static bool GetFeeCount(string gid)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand("select count(*) from crm_quotation_detail where LINKGID=@LINKGID");
            // A null gid is sent as an empty string, so it counts only rows whose LINKGID is
            // empty.
            db.AddInParameter(cmd, "@LINKGID", DbType.String, gid ?? "");
            return Convert.ToInt32(db.ExecuteScalar(cmd)) > 0;
        }

        /// <summary>
        /// 执行一条更新语句
        /// </summary>
        public static int ExecSql(string sql)
        {
            Database db = DatabaseFactory.CreateDatabase();
            return db.ExecuteNonQuery(CommandType.Text, sql);
        }
    }
}

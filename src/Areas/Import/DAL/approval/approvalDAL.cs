/*
 * Reads import approval records and their usage history from the database, and batch-assigns a
 * company to the contracts linked to one approval. GetDataList and GetUsing build a SELECT by
 * appending text to a StringBuilder, then add an optional WHERE clause and, for approvals, an
 * ORDER BY. They pass the text to the private Set* readers, which open a database from
 * DatabaseFactory and copy each row into a model. Every column is copied with Convert.ToString, so
 * NULLs from the left joins arrive as empty strings. Getused and SetCompany bind their inputs as
 * command parameters, and the list queries place the caller's condition text directly in the
 * query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Security.Cryptography;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.Import.Models.approval;

namespace CalbeRo.Areas.Import.DAL.approval
{
    public class approvalDAL
    {
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <param name="sort">排序字段</param>
        /// <returns>数据列表</returns>
        public static List<approvalmb> GetDataList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT a.*,cp.name companyname, ");
            strSql.Append(" c.country,u.used,u.selected,  u.remain,u.canbeused, ");
            strSql.Append(" ci.code,ci.name,ciq.ciqcode,ciq.ciqname, ");
            // Each correlated subquery returns the EnumValueName for the row's code within one
            // enum type, with LangId 0; when no enum row matches, the column is NULL and so
            // becomes an empty string in SetData.
            strSql.Append(" (select EnumValueName from tSysEnumValue ");
            strSql.Append(" where LangId=0 and EnumTypeID=10 and EnumValueID=a.SLJG) as portRef, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue ");
            strSql.Append(" where LangId=0 and EnumTypeID=0 and EnumValueID=a.isdeleted) as isdeletedRef ");
            strSql.Append(" ,SPECIFICATIONS ");
            strSql.Append(" FROM [Import_approval] a ");
            strSql.Append(" left join import_cargoinfo ci on ci.id=a.cargoinfo_id ");
            strSql.Append(" left join code_country c on a.[Countryid]=c.[Countryid] ");
            // The view supplies used, selected, remain and canbeused per approval through app_id,
            // and an approval with no row there still appears because of the left join.
            strSql.Append(" left join vMsAppUsed U on U.[app_id]=a.[id] ");
            strSql.Append(" left join import_cargociq ciq on ciq.id=a.cargociq_id ");
            strSql.Append(" left join company cp on cp.gid=a.company ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Whatever DatasetSort produces from the caller's sort value is used unchanged; when
            // it is empty, the list falls back to ordering by approval number.
            string sortpara = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortpara))
            {
                strSql.Append(" order by " + sortpara);
            }
            else
            {
                strSql.Append(" order by a.APPNO ");
            }

            return SetData(strSql);
        }
        /// <summary>
        /// Never returns null: the first matching approval comes back, or a new empty approvalmb
        /// when nothing matches, so callers have to test a field such as id to detect "not found".
        /// </summary>
        public static approvalmb GetData(string condition)
        {
            // An empty sort string makes GetDataList order by a.APPNO, so "first" means the lowest
            // approval number among the matches.
            var l = GetDataList(condition, "");
            if (l.Count > 0)
                return l[0];
            else
                return new approvalmb();
        }
        /// <summary>
        /// 抽取Sql结果中列表信息
        /// </summary>
        /// <param name="strSql">Sql语句</param>
        /// <returns>结果列表</returns>
        private static List<approvalmb> SetData(StringBuilder strSql)
        {
            List<approvalmb> approvalList = new List<approvalmb> { };
            Database db = DatabaseFactory.CreateDatabase();
            // Each column name read below must appear in the SELECT built by GetDataList, or the
            // reader indexer throws; columns from a.* such as gid, Weight or depot depend on the
            // Import_approval table containing them.
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    approvalmb app = new approvalmb();
                    // Convert.ToString turns DBNull into an empty string, so every model field is
                    // non-null text, and numbers and dates keep the database's default string
                    // form.
                    app.id = Convert.ToString(reader["id"]);
                    app.gid = Convert.ToString(reader["gid"]);
                    app.APPNO = Convert.ToString(reader["APPNO"]);
                    app.SQDH = Convert.ToString(reader["SQDH"]);
                    app.SLJG = Convert.ToString(reader["SLJG"]);
                    app.portRef = Convert.ToString(reader["portRef"]);
                    app.Countryid = Convert.ToString(reader["Countryid"]);
                    app.Country = Convert.ToString(reader["Country"]);
                    app.Weight = Convert.ToString(reader["Weight"]);
                    app.used = Convert.ToString(reader["used"]);
                    app.selected = Convert.ToString(reader["selected"]);
                    app.remain = Convert.ToString(reader["remain"]);
                    app.canbeused = Convert.ToString(reader["canbeused"]);
                    app.ValidDate = Convert.ToString(reader["ValidDate"]);
                    app.cargoinfo_id = Convert.ToString(reader["cargoinfo_id"]);
                    app.cargociq_id = Convert.ToString(reader["cargociq_id"]);
                    app.AppName = Convert.ToString(reader["AppName"]);
                    app.code = Convert.ToString(reader["code"]);
                    app.name = Convert.ToString(reader["name"]);
                    app.ciqcode = Convert.ToString(reader["ciqcode"]);
                    app.ciqname = Convert.ToString(reader["ciqname"]);
                    app.isdeletedRef = Convert.ToString(reader["isdeletedRef"]);
                    app.isdeleted = Convert.ToString(reader["isdeleted"]);
                    app.company = Convert.ToString(reader["company"]);
                    app.companyname = Convert.ToString(reader["companyname"]);
                    app.depot = Convert.ToString(reader["depot"]);
                    app.usedweight = Convert.ToString(reader["usedweight"]);
                    app.JustWriteoffs = Convert.ToString(reader["JustWriteoffs"]);
                    app.REMARK = Convert.ToString(reader["REMARK"]);
                    app.SPECIFICATIONS = Convert.ToString(reader["SPECIFICATIONS"]);
                    approvalList.Add(app);
                }
                reader.Close();
            }
            return approvalList;
        }
        /// <summary>
        /// Lists the usage rows (import_appstate) for an approval or cargo, each joined to its
        /// cargo, its main contract record and the cargo's info and CIQ codes.
        /// </summary>
        public static List<Usingmb> GetUsing(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // A cancellation date stored as 1900-01-01 00:00:00.000 is shown as an empty string;
            // any other date is formatted with style 23, giving yyyy-mm-dd.
            strSql.Append(" select st.[weight],case [cancellation_date] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar, [cancellation_date],23) end as cancellation_date,   ");
            strSql.Append(" (select EnumValueName from tSysEnumValue  ");
            strSql.Append(" where LangId=0 and EnumTypeID=13 and EnumValueID=st.cancellation) as cancellationRef, ");
            strSql.Append(" c.contractno,m.hth,m.seller,m.buyer,convert(varchar,dbo.trimdate(m.ArrivalDate),23) ArrivalDate,  ");
            strSql.Append(" ci.code,ci.name,ciq.ciqcode,ciq.ciqname,c.name cargoname,   ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=3 and EnumValueID=M.MainState) as MainStateRef  ");
            strSql.Append(" ,st.REMARK  ");
            strSql.Append(" from import_appstate st  ");
            strSql.Append(" left join import_cargo c on c.id=st.cargo_id  ");
            // The main contract is matched by contract number and not by id, so several
            // Import_main rows with the same number would repeat the usage row.
            strSql.Append(" left join Import_main m on m.contractno=c.contractno  ");
            strSql.Append(" left join import_cargoinfo ci on ci.id = c.cargoinfo_id   ");
            strSql.Append(" left join import_cargociq ciq on ciq.id = c.cargociq_id   ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // With no condition, every usage row in import_appstate is returned, in no stated
                // order, because no ORDER BY is appended.
                strSql.Append(" where " + strCondition);
            }
            return SetUsing(strSql);
        }
        /// <summary>
        /// 抽取Sql结果中列表信息
        /// </summary>
        /// <param name="strSql">Sql语句</param>
        /// <returns>结果列表</returns>
        private static List<Usingmb> SetUsing(StringBuilder strSql)
        {
            List<Usingmb> UsingList = new List<Usingmb> { };
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    Usingmb u = new Usingmb();
                    u.weight = Convert.ToString(reader["weight"]);
                    u.ContractNo = Convert.ToString(reader["ContractNo"]);
                    u.HTH = Convert.ToString(reader["HTH"]);
                    u.seller = Convert.ToString(reader["seller"]);
                    u.buyer = Convert.ToString(reader["buyer"]);
                    u.code = Convert.ToString(reader["code"]);
                    u.name = Convert.ToString(reader["name"]);
                    u.ciqcode = Convert.ToString(reader["ciqcode"]);
                    u.ciqname = Convert.ToString(reader["ciqname"]);
                    u.cargoname = Convert.ToString(reader["cargoname"]);
                    u.cancellationRef = Convert.ToString(reader["cancellationRef"]);
                    u.cancellation_date = Convert.ToString(reader["cancellation_date"]);
                    u.ArrivalDate = Convert.ToString(reader["ArrivalDate"]);
                    // The alias is MainStateRef; the lookup still matches MainstateRef because the
                    // data reader's name lookup can fall back to a case-insensitive match.
                    u.MainstateRef = Convert.ToString(reader["MainstateRef"]);
                    u.REMARK = Convert.ToString(reader["REMARK"]);
                    UsingList.Add(u);
                }
                reader.Close();
            }
            return UsingList;
        }



        /// <summary>
        /// Returns a one-element list whose Count holds the total weight booked against the cargo,
        /// as a string.
        /// </summary>
        public static List<CalbeRo.Areas.Import.Models.GARTADOR.HTmb> Getused(string cargo_id)
        {
            StringBuilder strSql = new StringBuilder();
            // SUM over no rows gives NULL, and isnull turns that into 0, so the query always
            // yields exactly one row; for example, weights 2.5 and 3 give "5.5", and no rows give
            // "0".
            strSql.Append(" select isnull(sum(weight),0) count from import_appstate where cargo_id=@cargo_id ");
            return SetGetused(strSql, cargo_id);
        }
        /// <summary>
        /// 抽取Sql结果中列表信息
        /// </summary>
        /// <param name="strSql">Sql语句</param>
        /// <param name="cargo_id"></param>
        /// <returns>结果列表</returns>
        private static List<CalbeRo.Areas.Import.Models.GARTADOR.HTmb> SetGetused(StringBuilder strSql, string cargo_id)
        {
            List<CalbeRo.Areas.Import.Models.GARTADOR.HTmb> HTList = new List<CalbeRo.Areas.Import.Models.GARTADOR.HTmb> { };
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // A null cargo_id is bound as DBNull, and cargo_id = NULL matches nothing in SQL, so
            // the result is then "0".
            db.AddInParameter(cmd, "@cargo_id", DbType.String, (object)cargo_id ?? DBNull.Value);
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    CalbeRo.Areas.Import.Models.GARTADOR.HTmb ht = new CalbeRo.Areas.Import.Models.GARTADOR.HTmb();
                    ht.Count = Convert.ToString(reader["Count"]);
                    HTList.Add(ht);
                }
                reader.Close();
            }
            return HTList;
        }
        /// <summary>
        /// 批量指定合同所属公司
        /// </summary>
        /// <param name="Approval_GID"></param>
        /// <param name="Companyid"></param>
        /// <returns></returns>
        public static int SetCompany( string Approval_GID, string Companyid)
        {
            StringBuilder strSql = new StringBuilder();
            // The inner "app_id=(select id ...)" requires the gid to identify at most one
            // approval; if several approvals shared a gid, the statement would fail with a
            // subquery error.
            strSql.Append("  update import_main set company=(@Companyid) where ContractNo in( ");
            strSql.Append("  select ContractNo from Import_appstate where app_id=(select id from Import_approval where gid=@Approval_GID)) ");
            int count = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // Null arguments are bound as empty strings and not as NULL, so a null Companyid
            // writes an empty company value.
            db.AddInParameter(cmd, "@Companyid", DbType.String, Companyid ?? "");
            db.AddInParameter(cmd, "@Approval_GID", DbType.String, Approval_GID ?? "");
            count=db.ExecuteNonQuery(cmd);
            return count;
        }
    }
}

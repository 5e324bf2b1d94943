/*
 * Loads settlement rows from vw_settlement, adding a company id taken by BSNO from the matching
 * op_seae or op_zenmerio record. GetVWSettlement builds the SQL with an optional caller predicate
 * and sort, then SetAuditData runs it and copies each row into a VWSettlement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CalbeRo.Areas.OA.DAL.FeeInput {
    public class FeeInputDAL {

        /// <summary>
        /// 结算单
        /// </summary>
        /// <param name="strCondition">条件语句(不含where)</param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<Models.FeeInput.VWSettlement> GetVWSettlement(string strCondition, string sort) {
            StringBuilder strSql = new StringBuilder();
            // Takes corpid from op_seae when that join supplies a value and from op_zenmerio
            // otherwise. If neither has one, the column is NULL and CORPID ends up as an empty
            // string.
            strSql.Append(" select case when e.corpid is null then i.corpid else e.corpid end corpid, ");
            strSql.Append(" v.BSNO,v.OPLBNAME,v.CUSTOMERNAME,v.CUSTNO,v.MBLNO,v.VESSEL,v.VOYNO,v.INPUTBY,v.OP,v.CUSTOMNO ");
            strSql.Append(" from vw_settlement v ");//table
            // The left joins keep settlement rows that match neither table. A BSNO matched by more
            // than one row in either table repeats the settlement row.
            strSql.Append(" left join op_seae e on e.bsno=v.bsno ");
            strSql.Append(" left join op_zenmerio i on i.bsno=v.bsno ");
            // strCondition may refer to the aliases v, e and i, and must leave out the where
            // keyword.
            if (!string.IsNullOrEmpty(strCondition)) {
                strSql.Append(" where " + strCondition);
            }
            string strOrderBys = CommMng.Models.DatasetSort.Getsortstring(sort);
            // Without a sort string no order by is added, so the database decides the row order.
            if (!string.IsNullOrEmpty(strOrderBys)) {
                strSql.Append(" order by " + strOrderBys);
            }
            return SetAuditData(strSql);
        }

        private static List<Models.FeeInput.VWSettlement> SetAuditData(StringBuilder strSql) {
            List<Models.FeeInput.VWSettlement> _list = new List<Models.FeeInput.VWSettlement>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString())) {
                while (dr.Read()) {
                    Models.FeeInput.VWSettlement _m = new Models.FeeInput.VWSettlement();

                    // Every field goes through Convert.ToString, so NULL columns arrive as empty
                    // strings.
                    _m.BSNO = Convert.ToString(dr["BSNO"]);
                    _m.CORPID = Convert.ToString(dr["CORPID"]);
                    _m.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    _m.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    _m.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    _m.MBLNO = Convert.ToString(dr["MBLNO"]);
                    _m.VESSEL = Convert.ToString(dr["VESSEL"]);
                    _m.VOYNO = Convert.ToString(dr["VOYNO"]);
                    _m.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    _m.OP = Convert.ToString(dr["OP"]);
                    _m.CUSTOMNO = Convert.ToString(dr["CUSTOMNO"]);
                    _list.Add(_m);
                }
                dr.Close();
            }
            return _list;
        }
    }
}

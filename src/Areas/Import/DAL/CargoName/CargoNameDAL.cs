/*
 * Reads factory-number rows and cargo-name rows from the default Enterprise Library database into
 * lists of Import model objects. Each public Get method builds the SELECT text and appends the
 * caller's filter. It then hands the builder to a private Set method, which runs the query, walks
 * every row in order and copies each column into a new model. Values pass through
 * Convert.ToString, so database NULLs arrive as empty strings. Every call creates its own database
 * object, and the methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CalbeRo.Areas.Import.Models.CargoName;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
namespace CalbeRo.Areas.Import.DAL.CargoName
{
    public class CargoNameDAL
    {
        /// <summary>
        /// 根据查询条件获得工厂住所列表
        /// </summary>
        /// <param name="strCondition">查询条件,为空获取全部</param>
        /// <returns>返回工厂住所列表</returns>
        public static List<Import_FactoryNo> GetFactoryNoList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,CLIENTGID,FactoryNo,Remark");
            strSql.Append(" from Import_FactoryNo  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition is appended verbatim after where, so it must be a complete SQL
                // predicate; null or empty returns every row of the table.
                strSql.Append(" where " + strCondition);
            }
            return SetFactoryNo(strSql);
        }
        private static List<Import_FactoryNo> SetFactoryNo(StringBuilder strSql)
        {
            List<Import_FactoryNo> list = new List<Import_FactoryNo>();
            // CreateDatabase with no name uses the database configured as the default.
            Database database = DatabaseFactory.CreateDatabase();

            // The using block disposes the reader even when a column read throws; the partly
            // filled list is then dropped and the exception propagates.
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Import_FactoryNo model = new Import_FactoryNo();
                    model.GID = Convert.ToString(dr["GID"]);
                    model.CLIENTGID = Convert.ToString(dr["CLIENTGID"]);
                    model.FACTORYNO = Convert.ToString(dr["FACTORYNO"]);
                    model.REMARK = Convert.ToString(dr["REMARK"]);
                    list.Add(model);
                }
                dr.Close();
            }
            // Returns an empty list, never null, when no rows match.
            return list;
        }

        /// <summary>
        /// 根据查询条件获得中文名列表
        /// </summary>
        /// <param name="strCondition">查询条件,为空获取全部</param>
        /// <returns>返回中文名列表</returns>
        public static List<Import_CargoName> GetCargoNameList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,CLIENTGID,ENNAME,CNNAME,HS_ID,CIQ_ID,MODIFIEDUSER,MODIFIEDTIME");
            // Each subquery looks up the row whose id matches the stored HS_ID or CIQ_ID and joins
            // its code and name with an underscore; it must yield at most one row per id, and a
            // missing match comes back as an empty string.
            strSql.Append(",(select code+'_'+name from import_cargoinfo where id=HS_ID)HSREF");
            strSql.Append(",(select ciqcode+'_'+ciqname from import_cargoCIQ where id=CIQ_ID)CIQREF,SBYS,CARGOTYPE,CODENAME,AREA");
            strSql.Append(" from Import_CargoName  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetCargoName(strSql);
        }
        private static List<Import_CargoName> SetCargoName(StringBuilder strSql)
        {
            List<Import_CargoName> list = new List<Import_CargoName>();
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Import_CargoName model = new Import_CargoName();
                    model.GID = Convert.ToString(dr["GID"]);
                    model.CLIENTGID = Convert.ToString(dr["CLIENTGID"]);
                    model.ENNAME = Convert.ToString(dr["ENNAME"]);
                    model.CNNAME = Convert.ToString(dr["CNNAME"]);
                    model.HS_ID = Convert.ToString(dr["HS_ID"]);
                    model.CIQ_ID = Convert.ToString(dr["CIQ_ID"]);
                    model.MODIFIEDUSER = Convert.ToString(dr["MODIFIEDUSER"]);
                    model.MODIFIEDTIME = Convert.ToString(dr["MODIFIEDTIME"]);
                    model.HSREF = Convert.ToString(dr["HSREF"]);
                    model.CIQREF = Convert.ToString(dr["CIQREF"]);
                    model.SBYS = Convert.ToString(dr["SBYS"]);
                    model.CARGOTYPE = Convert.ToString(dr["CARGOTYPE"]);
                    model.CODENAME = Convert.ToString(dr["CODENAME"]);
                    model.AREA = Convert.ToString(dr["AREA"]);
                    // Built in code rather than in SQL, from the same two columns: CODENAME A01
                    // and CNNAME Cotton give A01_Cotton, and when both are NULL the result is just
                    // an underscore.
                    model.CODEandNAME = Convert.ToString(dr["CODENAME"]) + "_" + Convert.ToString(dr["CNNAME"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }




    }
}

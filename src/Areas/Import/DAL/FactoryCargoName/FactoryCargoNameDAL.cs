/*
 * Reads factory-number and cargo-name rows into model lists through Enterprise Library's default
 * database. Each public query method builds SELECT text, adds the caller's condition after WHERE
 * when it is non-empty, and passes the text to a private reader method. That method maps each row
 * to a model, converting every column to a string. GetData sits on top of the factory-number query
 * and returns a single record. The class keeps no state, so its methods can be called in any
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.Import.Models.CargoName;

namespace CalbeRo.Areas.Import.DAL.FactoryCargoName
{
    /// <summary>
    /// Static-only data access for the Import_FactoryNo and Import_CargoName tables.
    /// </summary>
    public class FactoryCargoNameDAL
    {

        /// <summary>
        /// 根据条件查询获取Import_FactoryNo集合
        /// </summary>
        /// <param name="strCondition">条件为空，则查询所有数据</param>
        /// <returns></returns>
        public static List<Import_FactoryNo2> GetFactoryNoList2(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // The country name comes from a correlated subquery on code_country, which must match
            // at most one row; when nothing matches it yields NULL, and the reader turns that into
            // an empty string.
            strSql.Append("GID,FactoryNo,Remark,countryid,(select country from code_country where countryid=Import_FactoryNo.countryid) country");
            strSql.Append(" from Import_FactoryNo  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // strCondition is inserted as raw SQL after the WHERE keyword, so it must be a
                // complete predicate without "where", for example "GID='abc'".
                strSql.Append(" where " + strCondition);
            }
            return SetFactoryNo2(strSql);
        }
        public static Import_FactoryNo2 GetData( string condition)
        {
            // Never returns null. With no match the caller gets a new Import_FactoryNo2 whose
            // fields keep their initial values. With several matches only the first row read is
            // kept, and because the query has no ORDER BY, which row that is is not fixed.
            var list = FactoryCargoNameDAL.GetFactoryNoList2(condition);
            if (list.Count > 0)
                return list[0];
            else
                return new Import_FactoryNo2();

        }

        /// <summary>
        /// 查询Import_FactoryNo信息
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Import_FactoryNo2> SetFactoryNo2(StringBuilder strSql)
        {

            List<Import_FactoryNo2> model = new List<Import_FactoryNo2>();
            // CreateDatabase with no name opens the default database set in the application
            // configuration.
            Database database = DatabaseFactory.CreateDatabase();


            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {

                    Import_FactoryNo2 model2 = new Import_FactoryNo2();
                    // Convert.ToString maps DBNull to an empty string, so a NULL column gives ""
                    // here rather than null.
                    model2.GID = Convert.ToString(dr["GID"]);
                    model2.COUNTRYID = Convert.ToString(dr["COUNTRYID"]);
                    model2.COUNTRY = Convert.ToString(dr["COUNTRY"]);
                    
                    model2.FACTORYNO = Convert.ToString(dr["FACTORYNO"]);
                   
                    model2.REMARK = Convert.ToString(dr["REMARK"]);
                    
                    model.Add(model2);
                }
                dr.Close();
            }
            return model;
        }
        /// <summary>
        /// 根据条件查询获取Import_CargoName集合
        /// </summary>
        /// <param name="strCondition">条件为空，则查询所有数据</param>
        /// <returns></returns>
        public static List<Import_CargoName2> GetCargoNameList2(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,FACTORYNOGID,ENNAME,CNNAME,HS_ID,CIQ_ID,MODIFIEDUSER,MODIFIEDTIME");
            // HSREF joins the matching import_cargoinfo code and name with an underscore; code
            // "0101" and name "Horses" give "0101_Horses". Each subquery must match at most one
            // row, or the query fails.
            strSql.Append(",(select code+'_'+name from import_cargoinfo where id=HS_ID)HSREF");
            strSql.Append(",(select ciqcode+'_'+ciqname from import_cargoCIQ where id=CIQ_ID)CIQREF,SBYS,CARGOTYPE");
            strSql.Append(" from Import_CargoName  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetCargoName2(strSql);
        }
        

        /// <summary>
        /// 查询Import_CargoName信息
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Import_CargoName2> SetCargoName2(StringBuilder strSql)
        {

            List<Import_CargoName2> model = new List<Import_CargoName2>();
            Database database = DatabaseFactory.CreateDatabase();


            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {

                    Import_CargoName2 model2 = new Import_CargoName2();  
                    model2.GID=Convert.ToString(dr["GID"]);
                    model2.FACTORYNOGID = Convert.ToString(dr["FACTORYNOGID"]);
                    model2.ENNAME = Convert.ToString(dr["ENNAME"]);
                    model2.CNNAME = Convert.ToString(dr["CNNAME"]);
                    model2.HS_ID = Convert.ToString(dr["HS_ID"]);
                    model2.CIQ_ID = Convert.ToString(dr["CIQ_ID"]);
                    model2.MODIFIEDUSER = Convert.ToString(dr["MODIFIEDUSER"]);
                    // MODIFIEDTIME is also read as text; if the column holds a date, its string
                    // form follows the current culture rather than being kept as a DateTime.
                    model2.MODIFIEDTIME = Convert.ToString(dr["MODIFIEDTIME"]);
                    model2.HSREF = Convert.ToString(dr["HSREF"]);
                    model2.CIQREF = Convert.ToString(dr["CIQREF"]);
                    model2.SBYS = Convert.ToString(dr["SBYS"]);
                    model2.CARGOTYPE = Convert.ToString(dr["CARGOTYPE"]);
                    model.Add(model2);
                }
                dr.Close();
            }
            return model;
        }


    }

}

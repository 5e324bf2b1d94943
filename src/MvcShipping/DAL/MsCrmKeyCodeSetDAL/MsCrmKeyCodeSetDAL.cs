/*
 * Reads rows of the crm_key_code table into MsCrmKeyCodeSet models. GetDataList and GetData build
 * a query filtered by key type and pass both the SQL and that key type to SetData. SetData binds
 * the key type as @KEYTYPE, runs the query on the default Enterprise Library database and maps ID,
 * KEYTYPE and KEYVALUE to strings. GetCrmKeyCodeSet reuses SetData to list the distinct key types.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using DSC = CalbeRo.MvcShipping.Models.MsCrmKeyCodeSet;
using System.Data.SqlClient;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CalbeRo.MvcShipping.DAL.MsCrmKeyCodeSetDAL
{
    public class MsCrmKeyCodeSetDAL
    {
        /// <summary>
        /// Here strCondition is the key type value itself, not a SQL fragment.
        /// </summary>
        public static List<DSC.MsCrmKeyCodeSet> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            string ACCDATE = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE(); 
            StringBuilder StrSql = new StringBuilder();

            StrSql.Append("SELECT * from crm_key_code where 1=1");


            if (!string.IsNullOrEmpty(strCondition))
            {
                StrSql.Append(" and KEYTYPE=@KEYTYPE");
            }
            else
            {
                // With no key type, this always-false clause returns no rows rather than the whole
                // table. It also leaves no @KEYTYPE placeholder, since SetData binds none in that
                // case.
                StrSql.Append(" and 1<0");
            }

            // Getsortstring turns the sort argument into ORDER BY text; when it yields nothing,
            // rows fall back to KEYVALUE order.
            string sortsql = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortsql))
            {
                StrSql.Append(" order by " + sortsql);
            }
            else
            {
                StrSql.Append(" order by KEYVALUE");
            }

            return SetData(StrSql, strCondition);
        }

        public static DSC.MsCrmKeyCodeSet GetData(string strCondition, string companyid)
        {
            string ACCDATE = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE(); 
            StringBuilder StrSql = new StringBuilder();

            StrSql.Append("SELECT * from crm_key_code where 1=1");


            if (!string.IsNullOrEmpty(strCondition))
            {
                StrSql.Append(" and KEYTYPE=@KEYTYPE");
            }
            else
            {
                StrSql.Append(" and 1<0");
            }

            List<DSC.MsCrmKeyCodeSet> list = SetData(StrSql, strCondition);
             // Only the first matching row is kept. When nothing matches, an empty model is
             // returned instead of null.
             if(list.Count > 0)
                return list[0];
            else
                return new DSC.MsCrmKeyCodeSet();
        }

        private static List<DSC.MsCrmKeyCodeSet> SetData(StringBuilder strSql, string keyType = null)
        {
            List<DSC.MsCrmKeyCodeSet> list = new List<DSC.MsCrmKeyCodeSet>();
            Database db = DatabaseFactory.CreateDatabase();

            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            if (!string.IsNullOrEmpty(keyType))
            {
                db.AddInParameter(cmd, "@KEYTYPE", DbType.String, keyType);
            }

            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    DSC.MsCrmKeyCodeSet model = new DSC.MsCrmKeyCodeSet();


                    // A SQL NULL arrives as DBNull, and Convert.ToString turns that into an empty
                    // string as well.
                    model.ID = dr["ID"] == null ? "" : Convert.ToString(dr["ID"]);
                    model.KEYTYPE = dr["KEYTYPE"] == null ? "" : Convert.ToString(dr["KEYTYPE"]);
                    model.KEYVALUE = dr["KEYVALUE"] == null ? "" : Convert.ToString(dr["KEYVALUE"]);

                    list.Add(model);
                }
                dr.Close();
            }

            return list;
        }

        public static List<DSC.MsCrmKeyCodeSet> GetCrmKeyCodeSet(string strCondition)
        {
            StringBuilder StrSql = new StringBuilder();

            // The blank ID and KEYVALUE keep the three columns SetData reads, while GROUP BY
            // yields one row per distinct KEYTYPE.
            StrSql.Append("SELECT '' as ID,KEYTYPE,'' as KEYVALUE from crm_key_code");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // Unlike the other methods, strCondition here is inserted as raw WHERE text.
                StrSql.Append(" where " + strCondition);
            }

            StrSql.Append(" group by KEYTYPE");

            StrSql.Append(" order by KEYTYPE");

            return SetData(StrSql);
        }
    }
}

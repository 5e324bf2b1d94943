/*
 * Reads cargo records from tMsTruckPlu, and the matching type list from tSysEnumValue, through
 * Enterprise Library's default database. GetDataList builds the SELECT text from a caller's raw
 * WHERE fragment and a sort key. It hands that text to SetData, which runs it and maps each row
 * onto a MsTruckPlu model. GetData reuses that path and keeps only the first row. GetUnitList runs
 * its own fixed query over the same enum type that fills PluType_Ref, so a code picked from that
 * list reads back by name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.TruckMng.Models.MsTruckPlu;  //MsTruckPlu

namespace CalbeRo.Areas.TruckMng.DAL.MsTruckPlu
{
    /// <summary>
    /// 查、判断。。。dbo.tMsTruckPlu数据层 (货物资料; saving goes through ModelObjectDB)
    /// </summary>
    public class MsTruckPluDAL
    {
        /// <summary>
        /// 获取 实体列表
        /// </summary>
        /// <param name="strCondition">附加查询条件</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public static List<CalbeRo.Areas.TruckMng.Models.MsTruckPlu.MsTruckPlu> GetDataList(string strCondition, string sort)
        {
            // The text is built in the order SELECT list, optional WHERE, then ORDER BY.
            // strCondition is pasted in verbatim as SQL, so callers pass a complete predicate with
            // any literals already quoted.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("PluCode,PluName,Unit,Spec,Weight,Volume,Produce,Grade,ScEtpName,CargoNo,LrDate,UserCode,UserName,Price,PluCcYq,PluType,");
            // This correlated subquery turns the PluType code into its display name. When no enum
            // row matches it yields NULL, which SetData turns into an empty string.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99003 and EnumValueID=tMsTruckPlu.PluType) as PluType_Ref");
            strSql.Append(" from tMsTruckPlu  ");
            // A null, empty or whitespace-only condition skips the WHERE clause and returns every
            // row.
            if (strCondition != null && strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // Whatever Getsortstring returns becomes the ORDER BY text. An empty result falls back
            // to PluCode, so the list is always ordered.
            string pagesort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(pagesort))
            {
                strSql.Append(" order by " + pagesort);
            }
            else
            {
                strSql.Append(" order by PluCode");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 获取 实体
        /// </summary>
        public static CalbeRo.Areas.TruckMng.Models.MsTruckPlu.MsTruckPlu GetData(string condition)
        {
            // Passing null as the sort takes the PluCode default, so with several matches the row
            // with the lowest PluCode is the one returned.
            List<CalbeRo.Areas.TruckMng.Models.MsTruckPlu.MsTruckPlu> list = GetDataList(condition, null);
            // No match gives a newly constructed model rather than null, so callers test a field
            // such as PluCode instead of checking for null.
            if (list.Count > 0)
                return list[0];
            else
                return new CalbeRo.Areas.TruckMng.Models.MsTruckPlu.MsTruckPlu();
        }

        private static List<CalbeRo.Areas.TruckMng.Models.MsTruckPlu.MsTruckPlu> SetData(StringBuilder strSql)
        {
            List<CalbeRo.Areas.TruckMng.Models.MsTruckPlu.MsTruckPlu> list = new List<CalbeRo.Areas.TruckMng.Models.MsTruckPlu.MsTruckPlu>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.MsTruckPlu.MsTruckPlu model = new CalbeRo.Areas.TruckMng.Models.MsTruckPlu.MsTruckPlu();
                    // Convert.ToString maps DBNull to an empty string, so text columns need no
                    // null check.
                    model.PluCode = Convert.ToString(dr["PluCode"]);
                    model.PluName = Convert.ToString(dr["PluName"]);
                    model.Unit = Convert.ToString(dr["Unit"]);
                    model.Spec = Convert.ToString(dr["Spec"]);
                    // Weight, LrDate and Price are the only columns guarded for DBNull. A NULL
                    // there leaves the property at whatever the model's constructor set.
                    if (dr["Weight"] != DBNull.Value) model.Weight = Convert.ToDecimal(dr["Weight"]);
                    model.Volume = Convert.ToString(dr["Volume"]);
                    model.Produce = Convert.ToString(dr["Produce"]);
                    model.Grade = Convert.ToString(dr["Grade"]);
                    model.ScEtpName = Convert.ToString(dr["ScEtpName"]);
                    model.CargoNo = Convert.ToString(dr["CargoNo"]);
                    if (dr["LrDate"] != DBNull.Value) model.LrDate = Convert.ToDateTime(dr["LrDate"]);
                    model.UserCode = Convert.ToString(dr["UserCode"]);
                    model.UserName = Convert.ToString(dr["UserName"]);
                    if (dr["Price"] != DBNull.Value) model.Price = Convert.ToDecimal(dr["Price"]);
                    model.PluCcYq = Convert.ToString(dr["PluCcYq"]);
                    model.PluType = Convert.ToString(dr["PluType"]);
                    // Every column is read by name, so each field read here must stay in the
                    // SELECT list above or the reader throws.
                    model.PluType_Ref = Convert.ToString(dr["PluType_Ref"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 货物类别 (系统字典 99003, as PluType_Ref reads it)
        /// </summary>
        public static List<MsTruckPluRefSysEnumValue> GetUnitList()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // CodeAndName comes from SQL string concatenation: an ID 01 with name X gives 01-X. If
            // either part is NULL the whole expression is NULL and CodeAndName becomes empty.
            strSql.Append("       EnumValueID,EnumValueName,EnumValueID + '-' + EnumValueName as CodeAndName");
            // Rows come back in DispIndex order, not code order.
            strSql.Append("  from tSysEnumValue where LangId=0 and EnumTypeID=99003 order by DispIndex");
            List<MsTruckPluRefSysEnumValue> list = new List<MsTruckPluRefSysEnumValue>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsTruckPluRefSysEnumValue model = new MsTruckPluRefSysEnumValue();
                    model.EnumValueID = Convert.ToString(dr["EnumValueID"]);
                    model.EnumValueName = Convert.ToString(dr["EnumValueName"]);
                    model.CodeAndName = Convert.ToString(dr["CodeAndName"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }
    }
}

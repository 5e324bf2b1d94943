/**********************************************
 * 类作用：   数据访问：进货配件
 ***********************************************/
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
namespace CalbeRo.Areas.TruckMng.DAL.MsJhSparepart
{
    using CalbeRo.Areas.TruckMng.Models.MsJhSparepart;
    /// <summary>
    /// 进货配件
    /// </summary>
    public class MsJhSparepartDAL
    {

        /// <summary>
        ///  检索
        /// </summary>
        /// <param name="strCondition">检索条件</param>
        /// <returns>符合条件实体集</returns>
        public static List<MsJhSparepart> GetDataList(string strCondition)
        {
            // The query reads tMsJhSparepart and adds three scalar subqueries: the part's BarCode,
            // the language-0 enum display name for TyreType, and a price. Each subquery must
            // return at most one row per part, or SQL Server rejects the whole query.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("PcNo,PluCode,");
            strSql.Append("(select BarCode from tMsTruckPlu where PluCode=tMsJhSparepart.PluCode) as PluCode_Ref");
            strSql.Append(",PluName,Spec,Unit,TyreType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99013 and EnumValueID=tMsJhSparepart.TyreType) as TyreType_Ref");
            strSql.Append(",JhDate,JhBillNo,OrgCode,RealMil");
            // FPrice takes Price from one tMsKfJhBody row with the same PluCode and PcNo. When no
            // such row exists the column is NULL, which SetData turns into 0.
            strSql.Append(",(select top 1 Price from tMsKfJhBody where PluCode=tMsJhSparepart.PluCode and PcNo=tMsJhSparepart.PcNo) as FPrice ");
            strSql.Append(" from tMsJhSparepart  ");
            // The condition is appended as raw SQL after WHERE, so it must be a valid predicate
            // over tMsJhSparepart columns. Null or empty returns every row.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            return SetData(strSql);
        }
        /// <summary>
        ///  根据获得统一参数
        ///  strCondition:查询条件
        ///  与下拉框框一起
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static MsJhSparepart GetData(string condition)
        {
            // Never returns null. With no match the caller gets a freshly constructed
            // MsJhSparepart, so callers must check a key field rather than null to detect that
            // nothing was found.
            List<MsJhSparepart> retlist = GetDataList(condition);
            if (retlist.Count > 0)
                return retlist[0];
            else
                return new MsJhSparepart();
        }

        private static List<MsJhSparepart> SetData(StringBuilder strSql)
        {
            List<MsJhSparepart> retlist = new List<MsJhSparepart>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsJhSparepart ret = new MsJhSparepart();

                    // Convert.ToString maps a database NULL to an empty string, so NULL text
                    // columns arrive as empty strings.
                    ret.PcNo = Convert.ToString(reader["PcNo"]);
                    ret.PluCode = Convert.ToString(reader["PluCode"]);
                    ret.PluCode_Ref = Convert.ToString(reader["PluCode_Ref"]);
                    ret.PluName = Convert.ToString(reader["PluName"]);
                    ret.Spec = Convert.ToString(reader["Spec"]);
                    ret.Unit = Convert.ToString(reader["Unit"]);
                    ret.TyreType = Convert.ToString(reader["TyreType"]);
                    ret.TyreType_Ref = Convert.ToString(reader["TyreType_Ref"]);
                    ret.JhDate = Convert.ToString(reader["JhDate"]);
                    ret.JhBillNo = Convert.ToString(reader["JhBillNo"]);
                    ret.OrgCode = Convert.ToString(reader["OrgCode"]);
                    // RealMil is converted without a DBNull check, so a NULL RealMil throws
                    // InvalidCastException and no list is returned at all.
                    ret.RealMil = Convert.ToDecimal(reader["RealMil"]);
                    ret.FPrice = reader["FPrice"] == DBNull.Value ? 0m : Convert.ToDecimal(reader["FPrice"]);
                    retlist.Add(ret);
                }
                reader.Close();
            }
            return retlist;

        }
    }
}

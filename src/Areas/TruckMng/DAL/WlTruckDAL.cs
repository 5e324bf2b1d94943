/*
 * Loads vehicle records from tWlTruck into WlTruck models and supplies the driver pick list.
 * GetDataList builds a SELECT whose subqueries resolve the truck type and driver codes to
 * captions, adds the caller's condition as a WHERE clause, and passes the text to SetData, which
 * maps each row. GetDrvCodeList reads tWlDriver directly and returns code and label pairs.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.Generic;
using System.Text;
using CalbeRo.Areas.TruckMng.Models.WlTruck;
namespace CalbeRo.Areas.TruckMng.DAL
{
    /// <summary> 
    /// WlTruckDAL车辆档案 
    /// </summary>
    public class WlTruckDAL
    {
        /// <summary>
        /// 读取WlTruck车辆档案
        /// </summary>
        public static List<WlTruck> GetDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("OrgCode,TruckNo,TruckSpec,TruckType,");
            // Both *_Ref columns are scalar subqueries; a code with no matching enum value or
            // driver comes back as NULL and ends up as an empty string.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99001 and EnumValueID=tWlTruck.TruckType) as TruckType_Ref");
            strSql.Append(",TrunkColor,TrunkBrand,LoadCount,CjNo,FdjNo,GzDate,ZrDate");
            strSql.Append(",DrvCode,");
            strSql.Append("(select DrvName from tWlDriver where DrvCode=tWlTruck.DrvCode) as DrvCode_Ref");
            strSql.Append(",NowStatus,DepCode,TruncClass,Remark");
            strSql.Append(" from tWlTruck  ");
            // strCondition is expected to be non-null and is inserted as raw SQL; an empty or
            // whitespace-only value reads all trucks, and no permission filter is applied here.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<WlTruck> SetData(StringBuilder strSql)
        {
            List<WlTruck> modelList = new List<WlTruck>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    WlTruck model = new WlTruck();
                    // Convert.ToString maps NULL columns to empty strings, and GzDate and ZrDate
                    // are kept as text, so LoadCount is the only column converted to a number.
                    model.OrgCode = Convert.ToString(dr["OrgCode"]);
                    model.TruckNo = Convert.ToString(dr["TruckNo"]);
                    model.TruckSpec = Convert.ToString(dr["TruckSpec"]);
                    model.TruckType = Convert.ToString(dr["TruckType"]);
                    model.TruckType_Ref = Convert.ToString(dr["TruckType_Ref"]);
                    model.TrunkColor = Convert.ToString(dr["TrunkColor"]);
                    model.TrunkBrand = Convert.ToString(dr["TrunkBrand"]);
                    model.LoadCount = Convert.ToDecimal(dr["LoadCount"]);
                    model.CjNo = Convert.ToString(dr["CjNo"]);
                    model.FdjNo = Convert.ToString(dr["FdjNo"]);
                    model.GzDate = Convert.ToString(dr["GzDate"]);
                    model.ZrDate = Convert.ToString(dr["ZrDate"]);
                    model.DrvCode = Convert.ToString(dr["DrvCode"]);
                    model.DrvCode_Ref = Convert.ToString(dr["DrvCode_Ref"]);
                    model.NowStatus = Convert.ToString(dr["NowStatus"]);
                    model.DepCode = Convert.ToString(dr["DepCode"]);
                    model.TruncClass = Convert.ToString(dr["TruncClass"]);
                    model.Remark = Convert.ToString(dr["Remark"]);
                    modelList.Add(model);
                }
                dr.Close();
            }
            return modelList;
        }

        #region 关联表字段


        /// <summary>
        /// 读取关联WlDriver
        /// </summary>
        internal static List<WlTruckRefWlDriver> GetDrvCodeList()
        {
            // Every driver is read, with no condition or ordering, so the list follows whatever
            // order the database returns.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       DrvCode,DrvName");
            strSql.Append("  from tWlDriver");
            List<WlTruckRefWlDriver> modelList = new List<WlTruckRefWlDriver>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    WlTruckRefWlDriver model = new WlTruckRefWlDriver();
                    model.DrvCode = Convert.ToString(dr["DrvCode"]);
                    // DrvName holds the code and name joined by a hyphen, e.g. code D01 and name N
                    // give "D01-N", so one field can show both while DrvCode keeps the raw code as
                    // the value.
                    model.DrvName = model.DrvCode + "-" + Convert.ToString(dr["DrvName"]);
                    modelList.Add(model);
                }
                dr.Close();
            }
            return modelList;
        }




        #endregion 

    }
}

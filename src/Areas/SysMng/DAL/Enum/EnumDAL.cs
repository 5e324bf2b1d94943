/*
 * Reads system enum types from tSysEnumType and their values from tSysEnumValue into SysEnumType
 * and SysEnumValue models. GetDataList and GetBodyList take a raw SQL condition and return every
 * matching row. Types are ordered by EnumTypeID and values by DispIndex. GetHeadDataByBillNo
 * fetches one type by its id through a command parameter. Each call opens the default configured
 * database and closes its reader before returning, and no state is kept between calls.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using CalbeRo.Areas.SysMng.Models.Enum;
namespace CalbeRo.Areas.SysMng.DAL.Enum
{
    /// <summary>
    /// 系统枚举类型（tSysEnumType）与枚举值（tSysEnumValue）数据访问
    /// </summary>
    public class EnumDAL
    {
        /// <summary>
        /// 通过条件获取枚举类型列表
        /// </summary>
        public static List<SysEnumType> GetDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT LangID,EnumTypeID,EnumTypeName,VerNo from tSysEnumType");
            // strCondition is inserted verbatim after "where", so it must be a valid expression on
            // tSysEnumType; null or empty lists every type.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" order by EnumTypeID");
            List<SysEnumType> lstData = new List<SysEnumType>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    SysEnumType model = new SysEnumType();
                    // Convert.ToDecimal throws InvalidCastException on a NULL, so LangID and
                    // EnumTypeID must be non-null in every returned row.
                    model.LangID = Convert.ToDecimal(dr["LangID"]);
                    model.EnumTypeID = Convert.ToDecimal(dr["EnumTypeID"]);
                    model.EnumTypeName = Convert.ToString(dr["EnumTypeName"]);
                    model.VerNo = Convert.ToString(dr["VerNo"]);
                    lstData.Add(model);
                }
                dr.Close();
            }
            return lstData;
        }

        /// <summary>
        /// 按枚举类型号取表头
        /// </summary>
        public static SysEnumType GetHeadDataByBillNo(string enumTypeId)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand("SELECT LangID,EnumTypeID,EnumTypeName,VerNo from tSysEnumType where EnumTypeID=@EnumTypeID");
            // The id is sent as a parameter, not spliced into the text, so the caller passes the
            // bare value, e.g. 12, not a quoted SQL fragment.
            db.AddInParameter(cmd, "@EnumTypeID", DbType.String, enumTypeId);
            // The model is created before the query, so when no row matches the caller gets an
            // empty SysEnumType, never null, and must check its fields to tell.
            SysEnumType model = new SysEnumType();
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                // Only the first matching row is read; any further rows are ignored.
                if (dr.Read())
                {
                    model.LangID = Convert.ToDecimal(dr["LangID"]);
                    model.EnumTypeID = Convert.ToDecimal(dr["EnumTypeID"]);
                    model.EnumTypeName = Convert.ToString(dr["EnumTypeName"]);
                    model.VerNo = Convert.ToString(dr["VerNo"]);
                }
                dr.Close();
            }
            return model;
        }

        /// <summary>
        /// 通过条件获取枚举值列表
        /// </summary>
        public static List<SysEnumValue> GetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT LangID,EnumTypeID,EnumValueID,EnumValueName,EnumValueName_2,IsDefault,DispIndex,VerNo from tSysEnumValue");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // As in GetDataList, the condition is used as-is; an empty one returns the values
                // of every type.
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" order by DispIndex");
            List<SysEnumValue> lstData = new List<SysEnumValue>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    SysEnumValue model = new SysEnumValue();
                    model.LangID = Convert.ToDecimal(dr["LangID"]);
                    // EnumTypeID is read as a string here, while SysEnumType holds it as a
                    // decimal, so matching values to their type compares text with a number.
                    model.EnumTypeID = Convert.ToString(dr["EnumTypeID"]);
                    model.EnumValueID = Convert.ToString(dr["EnumValueID"]);
                    model.EnumValueName = Convert.ToString(dr["EnumValueName"]);
                    model.EnumValueName_2 = Convert.ToString(dr["EnumValueName_2"]);
                    model.IsDefault = Convert.ToString(dr["IsDefault"]);
                    // DispIndex is the only guarded column; a NULL leaves the model's default in
                    // place, and in SQL Server such rows sort first in the ascending DispIndex
                    // order.
                    if (dr["DispIndex"] != DBNull.Value) model.DispIndex = Convert.ToDecimal(dr["DispIndex"]);
                    model.VerNo = Convert.ToString(dr["VerNo"]);
                    lstData.Add(model);
                }
                dr.Close();
            }
            return lstData;
        }
    }
}

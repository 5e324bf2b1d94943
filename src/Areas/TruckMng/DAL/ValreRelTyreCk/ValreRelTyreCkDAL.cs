/*
 * Reads tyre inspection records from tValreRelTyreCk together with display text for their coded
 * fields, and supplies the option lists for three of those codes. GetDataList builds one SELECT in
 * which each _Ref column is a correlated subquery into a lookup table or view, appends the
 * caller's filter, and passes the query to SetData. SetData runs it on the default configured
 * database and maps each row to a model, and GetData takes the first row of that same list. The
 * three internal list methods each read a whole lookup source with no filter or ordering and
 * return its code, its name and a combined code-hyphen-name text.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using CalbeRo.Areas.TruckMng.Models.ValreRelTyreCk;

using CalbeRo.Areas.TruckMng;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelTyreCk
{
	/// <summary>
	/// 轮胎点检数据类
	/// </summary>
	public class ValreRelTyreCkDAL
	{
        /// <summary>
        /// 返回主表列表
        /// </summary>
        public static List<CalbeRo.Areas.TruckMng.Models.ValreRelTyreCk.ValreRelTyreCk> GetDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,LrDate,JzDate,UserCode,");
            // Each _Ref subquery is correlated on the outer row and must match at most one row, or
            // the whole query fails. When nothing matches it yields NULL, which SetData turns into
            // an empty string.
            strSql.Append("(select CodeAndName from vMsTruckUser where UserCode=tValreRelTyreCk.UserCode) as UserCode_Ref");
            strSql.Append(",UserName,OrgCode,");
            strSql.Append("(select CodeAndName from vMsTruckOrg where OrgCode=tValreRelTyreCk.OrgCode) as OrgCode_Ref");
            strSql.Append(",OrgName,TruckNo,");
            strSql.Append("(select TruckSpec from tValreRelTruck where TruckNo=tValreRelTyreCk.TruckNo) as TruckNo_Ref");
            strSql.Append(",CargoNo,PluCode,");
            strSql.Append("(select CargoNo from tMsJhSparepart where SparepartNo=tValreRelTyreCk.PluCode) as PluCode_Ref");
            strSql.Append(",TyreType,");
            // TyreType and TyrePos both read their text from tSysEnumValue with LangId 0, but
            // under different EnumTypeID values, so each field is resolved within its own group of
            // enum values.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99013 and EnumValueID=tValreRelTyreCk.TyreType) as TyreType_Ref");
            strSql.Append(",TyrePos,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99015 and EnumValueID=tValreRelTyreCk.TyrePos) as TyrePos_Ref");
            strSql.Append(",CkDate,EtpName,");
            strSql.Append("(select CustName from vMsTruckClient where CustCode=tValreRelTyreCk.EtpName) as EtpName_Ref");
            strSql.Append(",Remark");
            strSql.Append(" from tValreRelTyreCk  ");
            // The condition must not be null, since Trim is called on it, and a whitespace-only
            // condition means no filter. The selected columns are unqualified, so the condition
            // names tValreRelTyreCk columns directly.
            if (strCondition.Trim()!=string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            return SetData(strSql);
        }


        /// <summary>
        /// 返回主表对象
        /// </summary>
        public static CalbeRo.Areas.TruckMng.Models.ValreRelTyreCk.ValreRelTyreCk GetData(string condition)
        {
            // Never returns null: an empty model stands for no match. Because the query has no
            // ORDER BY, which of several matches comes first is not fixed.
            List<CalbeRo.Areas.TruckMng.Models.ValreRelTyreCk.ValreRelTyreCk> lt = GetDataList(condition);
            if (lt.Count > 0)
                return lt[0];
            else
                return new CalbeRo.Areas.TruckMng.Models.ValreRelTyreCk.ValreRelTyreCk();
        }



        /// <summary>
        /// 创建主表对象
        /// </summary>
        private static List<CalbeRo.Areas.TruckMng.Models.ValreRelTyreCk.ValreRelTyreCk> SetData(StringBuilder strSql)
        {
            List<CalbeRo.Areas.TruckMng.Models.ValreRelTyreCk.ValreRelTyreCk> lt = new List<CalbeRo.Areas.TruckMng.Models.ValreRelTyreCk.ValreRelTyreCk>();
            // CreateDatabase with no name opens the default database from the Enterprise Library
            // configuration, so every method here uses the same connection settings.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.ValreRelTyreCk.ValreRelTyreCk model = new CalbeRo.Areas.TruckMng.Models.ValreRelTyreCk.ValreRelTyreCk();
                    // Each indexer name must match a column or alias in GetDataList's SELECT;
                    // renaming only one side makes the reader throw for the missing column. The
                    // string fields receive an empty string for NULL.
                    model.BillNo = Convert.ToString(dr["BillNo"]);
                    // Both dates are nullable, so DBNull becomes null rather than making
                    // Convert.ToDateTime throw. CkDate, further down, is kept as plain text.
                    model.LrDate = dr["LrDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(dr["LrDate"]);
                    model.JzDate = dr["JzDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(dr["JzDate"]);
                    model.UserCode = Convert.ToString(dr["UserCode"]);
                    model.UserCode_Ref = Convert.ToString(dr["UserCode_Ref"]);
                    model.UserName = Convert.ToString(dr["UserName"]);
                    model.OrgCode = Convert.ToString(dr["OrgCode"]);
                    model.OrgCode_Ref = Convert.ToString(dr["OrgCode_Ref"]);
                    model.OrgName = Convert.ToString(dr["OrgName"]);
                    model.TruckNo = Convert.ToString(dr["TruckNo"]);
                    model.TruckNo_Ref = Convert.ToString(dr["TruckNo_Ref"]);
                    model.CargoNo = Convert.ToString(dr["CargoNo"]);
                    model.PluCode = Convert.ToString(dr["PluCode"]);
                    model.PluCode_Ref = Convert.ToString(dr["PluCode_Ref"]);
                    model.TyreType = Convert.ToString(dr["TyreType"]);
                    model.TyreType_Ref = Convert.ToString(dr["TyreType_Ref"]);
                    model.TyrePos = Convert.ToString(dr["TyrePos"]);
                    model.TyrePos_Ref = Convert.ToString(dr["TyrePos_Ref"]);
                    model.CkDate = Convert.ToString(dr["CkDate"]);
                    model.EtpName = Convert.ToString(dr["EtpName"]);
                    model.EtpName_Ref = Convert.ToString(dr["EtpName_Ref"]);
                    model.Remark = Convert.ToString(dr["Remark"]);
                    lt.Add(model);
                }
                dr.Close();
            }

            return lt;
        }
        #region 参照管理
        /// <summary>
        /// 创建OrgCode参照管理数据
        /// </summary>
        internal static List<ValreRelTyreCkRefMsTruckOrg> GetOrgCodeList()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // CodeAndName is OrgCode, a hyphen and the view's own CodeAndName, so "01" and "North"
            // give "01-North". Under SQL Server's default null handling, a NULL in either part
            // makes the whole text NULL, which is read back as an empty string.
            strSql.Append("       OrgCode,OrgName,OrgCode + '-' + CodeAndName as CodeAndName");
            strSql.Append("  from vMsTruckOrg");
            List<ValreRelTyreCkRefMsTruckOrg> lt = new List<ValreRelTyreCkRefMsTruckOrg>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelTyreCkRefMsTruckOrg model = new ValreRelTyreCkRefMsTruckOrg();
                    model.OrgCode = Convert.ToString(dr["OrgCode"]);
                    model.OrgName = Convert.ToString(dr["OrgName"]);
                    model.CodeAndName = Convert.ToString(dr["CodeAndName"]);
                    lt.Add(model);
                }
                dr.Close();
            }

            return lt;
        }

        /// <summary>
        /// 创建TruckNo参照管理数据
        /// </summary>
        internal static List<ValreRelTyreCkRefValreRelTruck> GetTruckNoList()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // Built the same way from TruckNo and TruckSpec: "A12" and "20t" give "A12-20t".
            // TruckSpec is also the column that the TruckNo_Ref subquery in GetDataList returns.
            strSql.Append("       TruckNo,TruckSpec,TruckNo + '-' + TruckSpec as CodeAndName");
            strSql.Append("  from tValreRelTruck");
            List<ValreRelTyreCkRefValreRelTruck> lt = new List<ValreRelTyreCkRefValreRelTruck>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelTyreCkRefValreRelTruck model = new ValreRelTyreCkRefValreRelTruck();
                    model.TruckNo = Convert.ToString(dr["TruckNo"]);
                    model.TruckSpec = Convert.ToString(dr["TruckSpec"]);
                    model.CodeAndName = Convert.ToString(dr["CodeAndName"]);
                    lt.Add(model);
                }
                dr.Close();
            }

            return lt;
        }

        /// <summary>
        /// 创建PluCode参照管理数据
        /// </summary>
        internal static List<ValreRelTyreCkRefMsJhSparepart> GetPluCodeList()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // SparepartNo is the value that the main query matches against PluCode, and CargoNo is
            // the column that the PluCode_Ref subquery returns, so this list pairs each stored
            // code with the same text shown on the records.
            strSql.Append("       SparepartNo,CargoNo,SparepartNo + '-' + CargoNo as CodeAndName");
            strSql.Append("  from tMsJhSparepart");
            List<ValreRelTyreCkRefMsJhSparepart> lt = new List<ValreRelTyreCkRefMsJhSparepart>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelTyreCkRefMsJhSparepart model = new ValreRelTyreCkRefMsJhSparepart();
                    model.SparepartNo = Convert.ToString(dr["SparepartNo"]);
                    model.CargoNo = Convert.ToString(dr["CargoNo"]);
                    model.CodeAndName = Convert.ToString(dr["CodeAndName"]);
                    lt.Add(model);
                }
                dr.Close();
            }

            return lt;
        }
        #endregion
    }
}

/*
 * Reads tyre records from tValreRelTyreAcc and the truck list from tValreRelTruck, and limits both
 * to what the user may see. Each query first calls GetRangDAStr. That method looks up the user's
 * visible range for modTruckPj and turns it into a SQL condition. GetDataList joins that condition
 * to the caller's own filter and adds lookup subqueries, then hands the SQL text to SetData, which
 * maps each row to an entity. GetData reuses GetDataList and keeps only the first row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelTyreAcc
{
    public class ValreRelTyreAccDAL
    {
		#region 轮胎档案GRID
	    /// <summary>
	    /// strCondition is raw SQL placed after WHERE, and the range condition is appended to it
	    /// with "and". For example, the filter TruckNo='A1' with the range " UPPER(OrgCode)='X'"
	    /// becomes "TruckNo='A1' and  UPPER(OrgCode)='X'". An empty range leaves the filter
	    /// unchanged.
	    /// </summary>
	    public  static List<CalbeRo.Areas.TruckMng.Models.ValreRelTyreAcc.ValreRelTyreAcc> GetDataList(string strCondition, string userid, string usercode, string orgcode, string sort = null)
        {

            //判断权限
            string querySql = GetRangDAStr("", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(querySql))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + querySql;
                }
                else
                {
                    strCondition = querySql;
                }
            }

			StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
			strSql.Append("SerialNo,TruckNo,");
			// Each _Ref column is a correlated subquery that gives a display name; when no row
			// matches it is NULL, and SetData turns that into an empty string.
			strSql.Append("(select TruckSpec from tValreRelTruck where TruckNo=tValreRelTyreAcc.TruckNo) as TruckNo_Ref");
			strSql.Append(",PluCode,");
			strSql.Append("(select PluName from tMsTruckPlu where PluCode=tValreRelTyreAcc.PluCode) as PluCode_Ref");
			strSql.Append(",Spec,TyreType,");
			// Tyre type and position names come from tSysEnumValue for LangId 0, each under its
			// own EnumTypeID.
			strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99013 and EnumValueID=tValreRelTyreAcc.TyreType) as TyreType_Ref");
			strSql.Append(",TyrePos,");
			strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99015 and EnumValueID=tValreRelTyreAcc.TyrePos) as TyrePos_Ref");
			strSql.Append(",PcNo,PlanMil,UseDate,RoofDate,RealMil,ScrapDate,ScrapMil");
			strSql.Append(",YkMil,OrgCode,Remark");
			strSql.Append(" from tValreRelTyreAcc  ");
			if (!string.IsNullOrEmpty(strCondition))
			{
				strSql.Append(" where " + strCondition);
			}
            //排序字段
            string strsortstring = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            // When no sort string comes back, rows fall back to SerialNo order, so the result
            // order is always fixed.
            if (!string.IsNullOrEmpty(strsortstring))
            {
                strSql.Append(" order by " + strsortstring);
            }
            else
            {
                strSql.Append(" order by SerialNo");
            }

			return SetData(strSql);
		}
        #endregion 轮胎档案GRID

		#region 取得单条记录
		/// <summary>
		/// Runs the full list query with the same range filter and returns the first row. When
		/// nothing matches, it returns a new blank entity rather than null, so callers must check
		/// its fields.
		/// </summary>
		public static CalbeRo.Areas.TruckMng.Models.ValreRelTyreAcc.ValreRelTyreAcc GetData(string condition, string userid, string usercode, string orgcode)
		{
            List<CalbeRo.Areas.TruckMng.Models.ValreRelTyreAcc.ValreRelTyreAcc> rlist = GetDataList(condition, userid, usercode, orgcode);

            if (rlist.Count > 0)
                return rlist[0];
            else
                return new CalbeRo.Areas.TruckMng.Models.ValreRelTyreAcc.ValreRelTyreAcc();
		}
		#endregion

        #region 设置实体方法
		/// <summary>
		/// Runs the SQL text on the default database and maps every row. String columns turn DBNull
		/// into an empty string through Convert.ToString. SerialNo, PlanMil, RealMil, ScrapMil and
		/// YkMil must hold values, since Convert.ToDecimal cannot convert DBNull. Date columns are
		/// kept as strings.
		/// </summary>
		private static List<CalbeRo.Areas.TruckMng.Models.ValreRelTyreAcc.ValreRelTyreAcc> SetData(StringBuilder strSql)
		{
			List<CalbeRo.Areas.TruckMng.Models.ValreRelTyreAcc.ValreRelTyreAcc> rlist = new List<CalbeRo.Areas.TruckMng.Models.ValreRelTyreAcc.ValreRelTyreAcc>();
			Database db = DatabaseFactory.CreateDatabase();
		    using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
			{
				while (dr.Read())
				{
					CalbeRo.Areas.TruckMng.Models.ValreRelTyreAcc.ValreRelTyreAcc entity = new CalbeRo.Areas.TruckMng.Models.ValreRelTyreAcc.ValreRelTyreAcc();
					entity.SerialNo = Convert.ToDecimal(dr["SerialNo"]);
					entity.TruckNo = Convert.ToString(dr["TruckNo"]);
					entity.TruckNo_Ref = Convert.ToString(dr["TruckNo_Ref"]);
					entity.PluCode = Convert.ToString(dr["PluCode"]);
					entity.PluCode_Ref = Convert.ToString(dr["PluCode_Ref"]);
					entity.Spec = Convert.ToString(dr["Spec"]);
					entity.TyreType = Convert.ToString(dr["TyreType"]);
					entity.TyreType_Ref = Convert.ToString(dr["TyreType_Ref"]);
					entity.TyrePos = Convert.ToString(dr["TyrePos"]);
					entity.TyrePos_Ref = Convert.ToString(dr["TyrePos_Ref"]);
					entity.PcNo = Convert.ToString(dr["PcNo"]);
					entity.PlanMil = Convert.ToDecimal(dr["PlanMil"]);
					entity.UseDate =Convert.ToString(dr["UseDate"]);
					entity.RoofDate =Convert.ToString(dr["RoofDate"]);
					entity.RealMil = Convert.ToDecimal(dr["RealMil"]);
					entity.ScrapDate =Convert.ToString(dr["ScrapDate"]);
					entity.ScrapMil = Convert.ToDecimal(dr["ScrapMil"]);
					entity.YkMil = Convert.ToDecimal(dr["YkMil"]);
					entity.OrgCode = Convert.ToString(dr["OrgCode"]);
					entity.Remark = Convert.ToString(dr["Remark"]);
					rlist.Add(entity);
				}

				dr.Close();
			}
			return rlist;
        }
        #endregion 设置实体方法

		
		#region 取得下拉列表框选项数据
		// SRC TABLE: tValreRelTruck 
		// SRC FIELD: TruckNo as Value, 
        //            TruckSpec as Text_CHS, 
        //            TruckNo + '-' + TruckSpec as CodeAndName
		internal static List<CalbeRo.Areas.TruckMng.Models.ValreRelTyreAcc.ValreRelTyreAccRefValreRelTruck> GetTruckNoList(string userid, string usercode, string orgcode)
		{

            //判断权限
            string querySql = GetRangDAStr("", userid, usercode, orgcode);
			
            // The range condition goes straight onto tValreRelTruck, so that table must have the
            // column the condition names. CodeAndName joins the number and spec with a hyphen: T01
            // and 6x4 give T01-6x4.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
			strSql.Append("       TruckNo,TruckSpec,TruckNo + '-' + TruckSpec as CodeAndName");
			strSql.Append("  from tValreRelTruck");
			if (!string.IsNullOrEmpty(querySql))
			{
				strSql.Append(" where " + querySql);
			}
			
			List<CalbeRo.Areas.TruckMng.Models.ValreRelTyreAcc.ValreRelTyreAccRefValreRelTruck> rlist = new List<CalbeRo.Areas.TruckMng.Models.ValreRelTyreAcc.ValreRelTyreAccRefValreRelTruck>();
			Database db = DatabaseFactory.CreateDatabase();
		    using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
			{
				while (dr.Read())
				{
					CalbeRo.Areas.TruckMng.Models.ValreRelTyreAcc.ValreRelTyreAccRefValreRelTruck entity = new CalbeRo.Areas.TruckMng.Models.ValreRelTyreAcc.ValreRelTyreAccRefValreRelTruck();
					entity.TruckNo = Convert.ToString(dr["TruckNo"]) ;
					entity.TruckSpec = Convert.ToString(dr["TruckSpec"]) ;
					entity.CodeAndName = Convert.ToString(dr["CodeAndName"]) ;
					rlist.Add(entity);
				}

				dr.Close();
			}
			return rlist;
        }
		#endregion


        #region 权限判断
        /// <summary>
        /// Returns a condition without WHERE that limits rows to the user's visible range. tb
        /// matters only for range 3: "index" filters by UserCode, and any other value filters by
        /// OrgCode.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            string returnstr = "";
            // Single quotes are doubled because both values are pasted inside quoted SQL literals
            // below; null becomes empty.
            usercode = (usercode ?? "").Replace("'", "''");
            orgcode = (orgcode ?? "").Replace("'", "''");

            //取得用户的权限范围
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckPj' and USERID=@userid and ISDELETE=0");
            // Both ranges start at 4, so a user with no matching authority row gets the blocking
            // condition.
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";

            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@userid", DbType.String, userid ?? "");
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    VISIBLERANGE = Convert.ToString(dr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(dr["OPERATERANGE"]);
                    // Only the first matching authority row is read.
                    break;
                }
                dr.Close();
            }


            if (VISIBLERANGE == "4")//禁止
            {
                // 1=2 is always false, so any query that uses it returns no rows.
                returnstr = "1=2";

            }
            else if (VISIBLERANGE == "3")//个人
            {
                if (tb == "index")
                {
                    returnstr = " UserCode='" + usercode + "'";
                }
                else
                {
                    returnstr = " UPPER(OrgCode)='" + orgcode + "'";
                }

            }
            else if (VISIBLERANGE == "2")
            {
                if (tb == "index")
                {
                    returnstr = " UPPER(OrgCode)='" + orgcode + "'";
                }
                else
                {
                    returnstr = " UPPER(OrgCode)='" + orgcode + "'";
                }

            }
            else if (VISIBLERANGE == "1")
            {
                // Ranges 1 and 2 give the same organisation filter as range 3 outside "index":
                // orgcode A01 yields " UPPER(OrgCode)='A01'".
                returnstr = " UPPER(OrgCode)='" + orgcode + "'";
            }

            // Any other range value leaves returnstr empty, and callers then add no condition.
            return returnstr;
        }
        #endregion

    }
}

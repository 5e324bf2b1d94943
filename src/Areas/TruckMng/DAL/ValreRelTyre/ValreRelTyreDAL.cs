/*
 * Reads tyre records from tValreRelTyre and truck choices from tValreRelTruck, and narrows each
 * query by a visibility condition. GetRangDAStr looks up the user's VISIBLERANGE for 'modTruckPj'
 * in VW_User_Authority and turns it into a SQL predicate. GetDataList and GetTruckNoList attach
 * that predicate to their own queries, and SetData copies each tyre reader row into a ValreRelTyre
 * object. GetData reuses GetDataList and takes the first row. Every call creates its own Database
 * from DatabaseFactory, so calls share no state.
 */
using CalbeRo.Areas.TruckMng.Models.ValreRelTyre;
using CalbeRo.Areas.CommMng.Models;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelTyre
{
    using ValreRelTyre = CalbeRo.Areas.TruckMng.Models.ValreRelTyre.ValreRelTyre;

    /// <summary>
    /// 轮胎档案
    /// </summary>
    public class ValreRelTyreDAL
    {
        /// <summary>
        /// 得到 列表 数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static List<ValreRelTyre> GetDataList(string strCondition, string userid,string usercode,string orgcode,string sort=null)
        {
            //获取权限范围
            string strRangCondition = GetRangDAStr("",userid, usercode, orgcode);
            // The caller's filter and the range predicate are joined with AND. For example,
            // "TruckNo='A1'" plus " UPPER(OrgCode)='X'" gives "TruckNo='A1' and
            // UPPER(OrgCode)='X'". An empty range predicate leaves the caller's filter unchanged,
            // and an empty caller filter is replaced by the predicate alone.
            if (!string.IsNullOrEmpty(strRangCondition))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRangCondition;
                }
                else
                {
                    strCondition = strRangCondition;
                }
            }
            StringBuilder strSql=new StringBuilder();
            strSql.Append("SELECT ");
        	    strSql.Append("SerialNo,TruckNo,");
                // The four subqueries fetch display text for the coded columns, so each must
                // return at most one row per tyre. A missing match yields NULL, which SetData
                // turns into an empty string.
                strSql.Append("(select TruckSpec from tValreRelTruck where TruckNo=tValreRelTyre.TruckNo) as TruckNo_Ref");
       	        strSql.Append(",PluCode,");
                strSql.Append("(select PluName from tMsTruckPlu where PluCode=tValreRelTyre.PluCode) as PluCode_Ref");
       	        strSql.Append(",Spec,TyreType,");
                // TyreType and TyrePos names are looked up in tSysEnumValue under language 0, with
                // the enum type ids shown.
                strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99013 and EnumValueID=tValreRelTyre.TyreType) as TyreType_Ref");
       	        strSql.Append(",TyrePos,");
                strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99015 and EnumValueID=tValreRelTyre.TyrePos) as TyrePos_Ref");
	            strSql.Append(",PcNo,PlanMil,InitMil,InitDate,RealMil,OrgCode,Remark");
       	strSql.Append(" from tValreRelTyre  ");
            // When both the caller's filter and the range predicate are empty, no WHERE clause is
            // added and every tyre row is returned.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            // DatasetSort.Getsortstring turns the sort argument into an ORDER BY list. When it
            // returns nothing, rows fall back to SerialNo order.
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }
            else
            {
                strSql.Append(" order by SerialNo");
            }
            return SetData(strSql);
        }
        /// <summary>
        /// 得到一个对象实体 
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static ValreRelTyre GetData(string condition, string userid, string usercode, string orgcode)
        {
            // No sort is passed, so the first row is the match with the lowest SerialNo.
            List<ValreRelTyre> msgetlist = GetDataList(condition, userid, usercode, orgcode, null);
            if (msgetlist.Count > 0) return msgetlist[0];
            // When nothing matches, a new empty object is returned instead of null. Callers need
            // no null check, but they must tell an empty record from a real one by its fields.
            return new ValreRelTyre();
        }
        /// <summary>
        /// 数据转入
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ValreRelTyre> SetData(StringBuilder strSql)
        {
            List<ValreRelTyre> getdata = new List<ValreRelTyre>();
            // The column names read below must match the aliases in GetDataList's select list; a
            // missing alias makes the dr["..."] lookup throw.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelTyre msgetdata = new ValreRelTyre();
                      // Convert.ToString maps DBNull to an empty string, but Convert.ToDecimal
                      // cannot convert DBNull. SerialNo, PlanMil, InitMil and RealMil must
                      // therefore be non-null in every returned row.
                      msgetdata.SerialNo=Convert.ToDecimal(dr["SerialNo"]);
                      msgetdata.TruckNo=Convert.ToString(dr["TruckNo"]);
                      msgetdata.TruckNo_Ref=Convert.ToString(dr["TruckNo_Ref"]);
                      msgetdata.PluCode=Convert.ToString(dr["PluCode"]);
                      msgetdata.PluCode_Ref=Convert.ToString(dr["PluCode_Ref"]);
                      msgetdata.Spec=Convert.ToString(dr["Spec"]);
                      msgetdata.TyreType=Convert.ToString(dr["TyreType"]);
                      msgetdata.TyreType_Ref=Convert.ToString(dr["TyreType_Ref"]);
                      msgetdata.TyrePos=Convert.ToString(dr["TyrePos"]);
                      msgetdata.TyrePos_Ref=Convert.ToString(dr["TyrePos_Ref"]);
                      msgetdata.PcNo=Convert.ToString(dr["PcNo"]);
                      msgetdata.PlanMil=Convert.ToDecimal(dr["PlanMil"]);
                      msgetdata.InitMil=Convert.ToDecimal(dr["InitMil"]);
                      // InitDate is kept as text, so its format follows the provider value's
                      // string conversion under the current culture.
                      msgetdata.InitDate=Convert.ToString(dr["InitDate"]);
                      msgetdata.RealMil=Convert.ToDecimal(dr["RealMil"]);
                      msgetdata.OrgCode=Convert.ToString(dr["OrgCode"]);
                      msgetdata.Remark=Convert.ToString(dr["Remark"]);
                    getdata.Add(msgetdata);
                }
                dr.Close();
            }
            return getdata;
        }
        /// <summary>
        /// 得到车号 列表 数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        internal static List<ValreRelTyreRefValreRelTruck> GetTruckNoList(string userid, string usercode, string orgcode)
        {
            //获取权限范围
            string strRangCondition = GetRangDAStr("", userid, usercode, orgcode);
            // The range predicate is built with an empty tb, so range 3 filters by OrgCode here
            // too. tValreRelTruck must therefore have an OrgCode column for the predicate to run.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // CodeAndName joins the number and spec with a dash, so 'A1' and '20T' give 'A1-20T'.
            // If either value is NULL, the concatenation is NULL under SQL Server's default
            // settings, and the field becomes an empty string.
            strSql.Append("       TruckNo,TruckSpec,TruckNo + '-' + TruckSpec as CodeAndName");
            strSql.Append("  from tValreRelTruck");
            // No ORDER BY is added, so the database decides the order of trucks.
            if (!string.IsNullOrEmpty(strRangCondition))
            {
                strSql.Append(" where " + strRangCondition);
            }
            List<ValreRelTyreRefValreRelTruck> getlist = new List<ValreRelTyreRefValreRelTruck>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelTyreRefValreRelTruck tyrerefmstruck = new ValreRelTyreRefValreRelTruck();
                    tyrerefmstruck.TruckNo = Convert.ToString(dr["TruckNo"]);
                    tyrerefmstruck.TruckSpec = Convert.ToString(dr["TruckSpec"]);
                    tyrerefmstruck.CodeAndName = Convert.ToString(dr["CodeAndName"]);
                    getlist.Add(tyrerefmstruck);
                }
                dr.Close();
            }
            return getlist;
        }
        /// <summary>
        /// 权限控制
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="orgcode"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb,string userid, string usercode, string orgcode)
        {
            string strCondition = "";
            //取得浏览范围与操作范围
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // The user id is passed as a parameter, the module name is fixed to 'modTruckPj', and
            // authority rows marked deleted are skipped.
            strSql.Append("  where [NAME]='modTruckPj' and USERID=@USERID and ISDELETE=0");
            // Both ranges start as "4". A user with no authority row therefore gets the "1=2"
            // predicate below and sees nothing.
            string visibleRange = "4";
            string operateRange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                // Only the first row returned is read; if several rows match, the database decides
                // which one is used.
                while (dr.Read())
                {
                    visibleRange = Convert.ToString(dr["VISIBLERANGE"]);
                    operateRange = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }

            // "1=2" is never true, so the query stays valid SQL but returns no rows.
            if (visibleRange == "4")
            {
                strCondition = "1=2";
            }
            else if (visibleRange == "3")
            {
                //只看自己单据
                if (tb == "index")
                {
                    // With tb "index", range 3 filters by UserCode, which the queried table must
                    // have. Any other tb, including the "" passed in this class, falls back to the
                    // OrgCode filter.
                    strCondition = " UserCode='" + SqlText(usercode) + "'";
                }
                else
                {
                    strCondition = " UPPER(OrgCode)='" + SqlText(orgcode) + "'";
                }
            }
            else if (visibleRange == "2")
            {
                if (tb == "index")
                {
                    strCondition = " UPPER(OrgCode)='" + SqlText(orgcode) + "'";
                }
                else
                {
                    strCondition = " UPPER(OrgCode)='" + SqlText(orgcode) + "'";
                }
            }
            else if (visibleRange == "1")
            {
                // Ranges 1 and 2 give the same OrgCode predicate whatever tb is. Any value outside
                // 1 to 4 leaves the predicate empty, so callers add no range filter.
                strCondition = " UPPER(OrgCode)='" + SqlText(orgcode) + "'";

            }
            return strCondition;
        }

        private static string SqlText(string value)
        {
            // Doubling single quotes keeps a value such as A'B inside the quoted literal as
            // 'A''B'. Null stays null, and concatenating null into the predicate produces the
            // empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}

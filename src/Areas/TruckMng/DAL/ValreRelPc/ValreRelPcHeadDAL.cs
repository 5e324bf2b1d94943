/*
 * Runs read-only queries over tValreRelPcHead and its truck and driver lookup tables, each
 * restricted by the caller's visibility range. GetRangDAStr reads the user's VISIBLERANGE from
 * VW_User_Authority and turns it into a predicate. GetDataList ANDs that predicate with the
 * caller's condition, adds lookup subqueries and an optional ORDER BY, and SetData maps each row
 * to a ValreRelPcHead. GetData takes the first such row. GetTruckNoList and GetDrvNameList apply
 * the same range with an empty table argument, which switches ranges 2 and 3 to the organization
 * filter.
 */
using Microsoft.VisualBasic;
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using CalbeRo.Areas.TruckMng.Models.ValreRelPc;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelPc
{
	public class ValreRelPcHeadDAL
	{
		public ValreRelPcHeadDAL()
		{
		}

        #region 公用方法
        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<ValreRelPcHead> GetDataList(string strCondition,  string userid, string usercode, string orgcode, string sort = null)
        {
            //权限范围
            string rangeStr = GetRangDAStr("index", userid, usercode, orgcode);
            // The range is joined with AND, so it can only narrow the caller's condition; when
            // GetRangDAStr returns empty (a VISIBLERANGE other than 1 to 4), only the caller's
            // condition applies.
            if (!string.IsNullOrEmpty(rangeStr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + rangeStr;
                }
                else
                {
                    strCondition = rangeStr;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,LrDate,JzDate,UserCode,UserName,OrgCode,OrgName");
            strSql.Append(",TruckNo,");
            // Each *_Ref column is a correlated subquery giving the matching lookup value, or NULL
            // when the code has no match; SetData turns that NULL into an empty string.
            strSql.Append("(select TruckNo from tValreRelTruck where TruckNo=tValreRelPcHead.TruckNo) as TruckNo_Ref");
            strSql.Append(",DrvCode,DrvName,");
            strSql.Append("(select DrvName from tValreRelDriver where DrvCode=tValreRelPcHead.DrvCode) as DrvName_Ref");
            strSql.Append(",Mobile,dbo.trimdate(ExpDate) ExpDate,ContainerType,");
            strSql.Append("(select CodeAndName from vMsTruckCtn where CtnCode=tValreRelPcHead.ContainerType) as ContainerType_Ref");
            strSql.Append(",ContainerQty,VoyVeg,");
            strSql.Append("(select  CodeAndName from vMsTruckVoyInfo where VoyCode=tValreRelPcHead.VoyVeg) as VoyVeg_Ref");
            strSql.Append(",EtDate,EndPortDate,MblNo,YardCode,");
            // The yard references are plain aliases of the stored names rather than lookups, so
            // YardCode_Ref always equals YardName, and RtnYardCode_Ref always equals RtnYardName.
            strSql.Append(" YardName as YardCode_Ref");
            strSql.Append(",YardName,RtnYardCode,");
            strSql.Append(" RtnYardName as RtnYardCode_Ref");
            strSql.Append(",RtnYardName,FuelQty,OilLrDate,OilUser,");
            strSql.Append("(select CodeAndName from vMsTruckUser where UserCode=tValreRelPcHead.OilUser) as OilUser_Ref");
            strSql.Append(" from tValreRelPcHead  ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // When Getsortstring returns null or empty, no ORDER BY is added and row order is left
            // to the database.
            var sortStr = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortStr))
            {
                strSql.Append(" order by " + sortStr);
            }
            return SetData(strSql);
        }

        public static ValreRelPcHead GetData(string condition, string userid, string usercode, string orgcode)
        {
            // No sort is passed, so with several matches the row returned is whichever the
            // database yields first; no match gives an empty ValreRelPcHead, never null.
            var list = GetDataList(condition, userid, usercode, orgcode);
            if (list.Count > 0)
                return list[0];
            else
                return new ValreRelPcHead();
        }        
        /// <summary>
        /// 设置对象的值
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private  static System.Collections.Generic.List<ValreRelPcHead> SetData(StringBuilder strSql)
        {
            var list = new System.Collections.Generic.List<ValreRelPcHead>();
            var context = DatabaseFactory.CreateDatabase();
            using (var reader = context.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    var item = new ValreRelPcHead();
                    item.BillNo = Convert.ToString(reader["BillNo"]);
                    // Only the two dates are checked for DBNull and keep the model's default when
                    // null; the text columns rely on Convert.ToString turning DBNull into an empty
                    // string.
                    if (reader["LrDate"] != DBNull.Value) item.LrDate = Convert.ToDateTime(reader["LrDate"]);
                    if (reader["JzDate"] != DBNull.Value) item.JzDate = Convert.ToDateTime(reader["JzDate"]);
                    item.UserCode = Convert.ToString(reader["UserCode"]);
                    item.UserName = Convert.ToString(reader["UserName"]);
                    item.OrgCode = Convert.ToString(reader["OrgCode"]);
                    item.OrgName = Convert.ToString(reader["OrgName"]);
                    item.TruckNo = Convert.ToString(reader["TruckNo"]);
                    item.TruckNo_Ref = Convert.ToString(reader["TruckNo_Ref"]);
                    item.DrvCode = Convert.ToString(reader["DrvCode"]);
                    item.DrvName = Convert.ToString(reader["DrvName"]);
                    item.DrvName_Ref = Convert.ToString(reader["DrvName_Ref"]);
                    item.Mobile = Convert.ToString(reader["Mobile"]);
                    item.ExpDate = Convert.ToString(reader["ExpDate"]);
                    item.ContainerType = Convert.ToString(reader["ContainerType"]);
                    item.ContainerType_Ref = Convert.ToString(reader["ContainerType_Ref"]);
                    item.ContainerQty = Convert.ToDecimal(reader["ContainerQty"]);
                    item.VoyVeg = Convert.ToString(reader["VoyVeg"]);
                    item.VoyVeg_Ref = Convert.ToString(reader["VoyVeg_Ref"]);
                    item.EtDate = Convert.ToString(reader["EtDate"]);
                    item.EndPortDate = Convert.ToString(reader["EndPortDate"]);
                    item.MblNo = Convert.ToString(reader["MblNo"]);
                    item.YardCode = Convert.ToString(reader["YardCode"]);
                    item.YardCode_Ref = Convert.ToString(reader["YardCode_Ref"]);
                    item.YardName = Convert.ToString(reader["YardName"]);
                    item.RtnYardCode = Convert.ToString(reader["RtnYardCode"]);
                    item.RtnYardCode_Ref = Convert.ToString(reader["RtnYardCode_Ref"]);
                    item.RtnYardName = Convert.ToString(reader["RtnYardName"]);
                    item.FuelQty = Convert.ToDecimal(reader["FuelQty"]);
                    item.OilLrDate = Convert.ToString(reader["OilLrDate"]);
                    item.OilUser = Convert.ToString(reader["OilUser"]);
                    item.OilUser_Ref = Convert.ToString(reader["OilUser_Ref"]);
                    list.Add(item);
                }
                reader.Close();
            }
            return list;
        }
        #endregion

        /// <summary>
        /// 车辆参照列表
        /// </summary>
        /// <returns></returns>
        internal static System.Collections.Generic.List<ValreRelTruckRef> GetTruckNoList(string userid, string usercode, string orgcode)
        {
            //权限范围
            string rangeStr = GetRangDAStr("", userid, usercode, orgcode);

            // With an empty table argument, ranges 1 to 3 all filter on UPPER(OrgCode), so
            // tValreRelTruck must have an OrgCode column; range 4 gives 1=2 and an empty list.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // isnull returns an empty string when the driver has no row in tValreRelDriver or no
            // mobile number.
            strSql.Append("       A.TruckNo,A.DrvCode,isnull((select Mobile from tValreRelDriver B where B.DrvCode=A.DrvCode),'') as Mobile");
            strSql.Append("  from tValreRelTruck A");
            if (!string.IsNullOrEmpty(rangeStr))
            {
                strSql.Append(" where " + rangeStr);
            }
            var list = new System.Collections.Generic.List<ValreRelTruckRef>();
            var context = DatabaseFactory.CreateDatabase();
            using (var reader = context.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ValreRelTruckRef item = new ValreRelTruckRef();
                    item.TruckNo = Convert.ToString(reader["TruckNo"]);
                    item.DrvCode = Convert.ToString(reader["DrvCode"]);
                    item.Mobile = Convert.ToString(reader["Mobile"]);
                    list.Add(item);
                }
                reader.Close();
            }
            return list;
        }

        internal static System.Collections.Generic.List<ValreRelDriverRef> GetDrvNameList(string userid, string usercode, string orgcode)
        {
            //权限范围
            string rangeStr = GetRangDAStr("", userid, usercode, orgcode);

            // Same range rules as GetTruckNoList, applied to tValreRelDriver; an empty range
            // returns every driver.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       DrvCode,DrvName");
            strSql.Append("  from tValreRelDriver");
            if (!string.IsNullOrEmpty(rangeStr))
            {
                strSql.Append(" where " + rangeStr);
            }
            var list = new System.Collections.Generic.List<ValreRelDriverRef>();
            var context = DatabaseFactory.CreateDatabase();
            using (var reader = context.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ValreRelDriverRef item = new ValreRelDriverRef();
                    item.DrvCode = Convert.ToString(reader["DrvCode"]);
                    item.DrvName = Convert.ToString(reader["DrvName"]);
                    // For example, DrvCode D01 and DrvName Driver A give D01-Driver A.
                    item.CodeAndName = item.DrvCode + "-" + Convert.ToString(reader["DrvName"]);
                    list.Add(item);
                }
                reader.Close();
            }
            return list;
        }

        /// <summary>
        /// Returns a predicate without the WHERE keyword for callers to append. The tb argument
        /// only matters for ranges 2 and 3, where "index" selects user-based filters instead of the
        /// organization filter.
        /// </summary>
        public static string GetRangDAStr(string tb,string userid, string usercode, string orgcode)
        {
            string rangeStr = "";
            //权限范围
            StringBuilder strSql2 = new StringBuilder();
            strSql2.Append("SELECT ");
            strSql2.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql2.Append("  from VW_User_Authority ");
            strSql2.Append("  where [NAME]='modTruckYl' and USERID=@USERID and ISDELETE=0");
            // Defaults to 4, so a user with no matching authority row is treated as range 4 and
            // sees nothing.
            string visiblerange = "4";
            var context2 = DatabaseFactory.CreateDatabase();
            var cmd2 = context2.GetSqlStringCommand(strSql2.ToString());
            context2.AddInParameter(cmd2, "@USERID", DbType.String, userid ?? "");
            using (var reader2 = context2.ExecuteReader(cmd2))
            {
                while (reader2.Read())
                {
                    visiblerange = Convert.ToString(reader2["VISIBLERANGE"]);
                    // Only the first row's VISIBLERANGE is used; the break stops reading any
                    // further rows.
                    break;
                }
                reader2.Close();
            }

            //查看
            if (visiblerange == "4")
            {
                // 1=2 is never true, so any query using it returns no rows.
                rangeStr = "1=2";
            }
            else if (visiblerange == "3")
            {
                // On the head table, range 3 limits rows to those whose UserCode is the current
                // user's; for the lookup tables it uses the organization filter.
                if (tb == "index")
                {
                    rangeStr = " UserCode='" + SqlText(usercode) + "'";
                }
                else
                {
                    rangeStr = " UPPER(OrgCode)='" + SqlText(orgcode) + "'";
                }
            }
            else if (visiblerange == "2")
            {
                if (tb == "index")
                {
                    // On the head table, range 2 widens to users in the same company and
                    // department as userid. The values GetCORPID and GetDEPTNAME return for userid
                    // select GIDs in user_company and user_baseinfo, and their codename is
                    // compared with UserCode.
                    var rangeDA = new CalbeRo.EntityDA.RangeDA();
                    var CorpId = rangeDA.GetCORPID(userid);
                    var Dept = rangeDA.GetDEPTNAME(userid);
                    rangeStr = " UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlText(CorpId) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlText(Dept) + "'))";
                }
                else
                {
                    rangeStr = " UPPER(OrgCode)='" + SqlText(orgcode) + "'";
                }
            }
            else if (visiblerange == "1")
            {
                // Range 1 uses the organization filter for every table; any other value leaves
                // rangeStr empty, so no restriction is added.
                rangeStr = " UPPER(OrgCode)='" + SqlText(orgcode) + "'";
            }
            return rangeStr;
        }

        private static string SqlText(string value)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL literal, and
            // turns null into an empty string; for example, a'b becomes a''b.
            return (value ?? "").Replace("'", "''");
        }
	}
}

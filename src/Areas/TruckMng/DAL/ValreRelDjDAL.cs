/*
 * Reads bill heads and their pound detail rows from the database with SQL built as text, and maps
 * each reader row onto model objects. GetDataList first asks GetRangDAStr for a visibility filter
 * taken from the caller's VW_User_Authority row, and ANDs it onto the caller's condition, so every
 * head query is limited by the user's rights. GetData returns the first row of that list.
 * GetDetailDataList joins detail rows to their pc head and applies no rights filter. Each query
 * opens its own connection through DatabaseFactory's default database, and SetData and
 * SetDetailData must read exactly the columns that the matching SELECT aliases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.EntityDA;

using CalbeRo.Areas.TruckMng.Models.ValreRelDj;

namespace CalbeRo.Areas.TruckMng.DAL
{
    public class ValreRelDjDAL
    {
        #region 单据主信息管理
        /// <summary>
        /// strCondition is a raw SQL fragment placed after WHERE. usercode and orgcode go into the
        /// range filter only, and userid is used to look up the authority row.
        /// </summary>
        public static List<ValreRelDjHead> GetDataList(string strCondition,string userid,string usercode,string orgcode)
        {
            string rangeStr = GetRangDAStr("index", userid, usercode, orgcode);
            // An empty rangeStr leaves the caller's condition unchanged, so no rights filter is
            // applied. GetRangDAStr returns empty when VISIBLERANGE holds none of the values it
            // checks.
            if (!string.IsNullOrEmpty(rangeStr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The parentheses keep an OR inside the caller's condition from escaping the
                    // range filter. For example, "BillNo='A' or BillNo='B'" with range "
                    // UPPER(OrgCode)='X'" becomes "(BillNo='A' or BillNo='B') and
                    // UPPER(OrgCode)='X'". Without them, AND binds first and rows with BillNo B
                    // from any org would match.
                    strCondition = "(" + strCondition + ") and " + rangeStr;
                }
                else
                {
                    strCondition = rangeStr;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,LrDate,JzDate,UserCode,UserName,OrgCode");
            // TimeMark is converted to bigint in SQL so that SetData's Convert.ToDecimal receives
            // a number.
            strSql.Append(",OrgName,YwType,convert(bigint ,TimeMark) as TimeMark,GId,SalesCode,");
            // Each _Ref column comes from a correlated subquery. It is NULL when nothing matches,
            // and SetData's Convert.ToString turns that into an empty string.
            strSql.Append("(select UserName from vMsTruckUser where UserCode=tValreRelDjHead.SalesCode) as SalesCode_Ref");
            strSql.Append(",SalesName,CustCode,");
            strSql.Append("(select CustName from vMsTruckClient where CustCode=tValreRelDjHead.CustCode) as CustCode_Ref");
            strSql.Append(",CustName,CustDate,NeedLoadDate,NeedArriveDate");
            strSql.Append(",ClsName,PNum,Pkgs,Weight,Length,Wide,Height,insuretotal");
            strSql.Append(",SedArea,SedNation,DstArea,DetNation");
            strSql.Append(",BillStatus,OneMil,OverPNum,ReMark,");
            // Status display names are looked up in tSysEnumValue with LangId 0 and a fixed enum
            // type id for each status column.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99029 and EnumValueID=tValreRelDjHead.BillStatus) as BillStatus_Ref");
            strSql.Append(",FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99027 and EnumValueID=tValreRelDjHead.FeeStatus) as FeeStatus_Ref");
            strSql.Append(",FeeOpStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99035 and EnumValueID=tValreRelDjHead.FeeOpStatus) as FeeOpStatus_Ref");
            strSql.Append(" from tValreRelDjHead  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetData(strSql);
        }
        /// <summary>
        /// Loads the whole filtered list and keeps only the first row. It never returns null: when
        /// nothing matches, callers get a freshly constructed head.
        /// </summary>
        public static ValreRelDjHead GetData(string condition, string userid, string usercode, string orgcode)
        {
            List<ValreRelDjHead> lstValreRelDj = GetDataList(condition, userid, usercode, orgcode);
            if (lstValreRelDj.Count > 0)
                return lstValreRelDj[0];
            else
                return new ValreRelDjHead();
        }

        /// <summary>
        /// Date columns are checked for DBNull and otherwise keep the model's defaults. String
        /// columns become empty on DBNull. Numeric columns go through Convert.ToDecimal with no
        /// DBNull check, so they must be non-null in the result.
        /// </summary>
        private static List<ValreRelDjHead> SetData(StringBuilder strSql)
        {
            List<ValreRelDjHead> Items = new List<ValreRelDjHead>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelDjHead item = new ValreRelDjHead();
                    item.BillNo = Convert.ToString(dr["BillNo"]);
                    if (dr["LrDate"] != DBNull.Value)
                        item.LrDate = Convert.ToDateTime(dr["LrDate"]);
                    if (dr["JzDate"] != DBNull.Value)
                        item.JzDate = Convert.ToDateTime(dr["JzDate"]);
                    item.UserCode = Convert.ToString(dr["UserCode"]);
                    item.UserName = Convert.ToString(dr["UserName"]);
                    item.OrgCode = Convert.ToString(dr["OrgCode"]);
                    item.OrgName = Convert.ToString(dr["OrgName"]);
                    item.YwType = Convert.ToString(dr["YwType"]);
                    item.TimeMark = Convert.ToDecimal(dr["TimeMark"]);
                    item.GId = Convert.ToString(dr["GId"]);
                    item.SalesCode = Convert.ToString(dr["SalesCode"]);
                    item.SalesCode_Ref = Convert.ToString(dr["SalesCode_Ref"]);
                    item.SalesName = Convert.ToString(dr["SalesName"]);
                    item.CustCode = Convert.ToString(dr["CustCode"]);
                    item.CustCode_Ref = Convert.ToString(dr["CustCode_Ref"]);
                    item.CustName = Convert.ToString(dr["CustName"]);
                    item.CustDate = Convert.ToString(dr["CustDate"]);
                    item.NeedLoadDate = Convert.ToString(dr["NeedLoadDate"]);
                    item.NeedArriveDate = Convert.ToString(dr["NeedArriveDate"]);
                    item.ClsName = Convert.ToString(dr["ClsName"]);
                    item.PNum = Convert.ToDecimal(dr["PNum"]);
                    // The SELECT spells these columns Pkgs, insuretotal and ReMark, so these
                    // lookups rely on the reader matching column names case-insensitively, as
                    // SqlDataReader does after an exact match fails.
                    item.PKgs = Convert.ToDecimal(dr["PKgs"]);
                    item.Length = Convert.ToDecimal(dr["Length"]);
                    item.Wide = Convert.ToDecimal(dr["Wide"]);
                    item.Height = Convert.ToDecimal(dr["Height"]);
                    item.Weight = Convert.ToDecimal(dr["Weight"]);
                    item.InsureTotal = Convert.ToDecimal(dr["InsureTotal"]);
                    item.SedArea = Convert.ToString(dr["SedArea"]);
                    item.SedNation = Convert.ToString(dr["SedNation"]);
                    item.DstArea = Convert.ToString(dr["DstArea"]);
                    item.DetNation = Convert.ToString(dr["DetNation"]);
                    item.BillStatus = Convert.ToString(dr["BillStatus"]);
                    item.BillStatus_Ref = Convert.ToString(dr["BillStatus_Ref"]);
                    item.FeeStatus = Convert.ToString(dr["FeeStatus"]);
                    item.FeeStatus_Ref = Convert.ToString(dr["FeeStatus_Ref"]);
                    item.FeeOpStatus = Convert.ToString(dr["FeeOpStatus"]);
                    item.FeeOpStatus_Ref = Convert.ToString(dr["FeeOpStatus_Ref"]);
                    item.Remark = Convert.ToString(dr["Remark"]);
                    item.OneMil = Convert.ToDecimal(dr["OneMil"]);
                    item.OverPNum = Convert.ToDecimal(dr["OverPNum"]);
                    Items.Add(item);
                }
                dr.Close();
            }
            return Items;
        }
        #endregion

        #region 单据明细
        /// <summary>
        /// Builds the detail query over tValreRelDjPound with no rights filter. strCondition is
        /// appended as raw SQL and may use the l and p aliases. Rows come back ordered by
        /// DepartureDate.
        /// </summary>
        public static List<ValreRelDjPoundView> GetDetailDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // BillNo is taken from the joined head p, not from the detail row, so a detail row
            // with no head gets an empty BillNo.
            strSql.Append("p.BillNo,l.SerialNo,l.DjBillNo,l.GId,l.CustCode,");
            strSql.Append("(select CodeAndName from vMsTruckClient where CustCode=l.CustCode) as CustCode_Ref");
            strSql.Append(",l.CustName,");
            strSql.Append("l.ClsName,l.DepartureDate,l.LoadPlace,l.UnLoadPlace");
            strSql.Append(",l.PlanOverLoadMil,l.PlanNoLoadMil,l.PlanLoadCount,l.OverLoadMil,l.NoLoadMil,l.LoadCount,l.PNum,l.PKgs,l.Weight");
            strSql.Append(",l.RatedFuel,l.RealFuel,l.TonMil,l.WorkTime");
            strSql.Append(",p.TruckNo,");
            strSql.Append("(select TruckNo from tValreRelTruck where TruckNo=p.TruckNo) as TruckNo_Ref");
            strSql.Append(",p.DrvCode,");
            strSql.Append("(select DrvName from tValreRelDriver where DrvCode=p.DrvCode) as DrvCode_Ref");
            strSql.Append(",p.DrvName,p.Mobile,dbo.trimdate(p.ExpDate) ExpDate");
            strSql.Append(" from tValreRelDjPound l ");
            // The left join keeps detail rows even when no tValreRelPcHead has Gid equal to the
            // row's billno. In that case every p column is NULL and becomes an empty string in
            // SetDetailData.
            strSql.Append(" left join tValreRelPcHead p on (p.Gid=l.billno) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" order by l.DepartureDate ");
            return SetDetailData(strSql);
        }
        /// <summary>
        /// Maps each row into a ValreRelDjPoundView. As in SetData, numeric columns have no DBNull
        /// check and must be non-null.
        /// </summary>
        private static List<ValreRelDjPoundView> SetDetailData(StringBuilder strSql)
        {
            List<ValreRelDjPoundView> Items = new List<ValreRelDjPoundView>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelDjPoundView item = new ValreRelDjPoundView();
                    item.BillNo = Convert.ToString(dr["BillNo"]);
                    item.SerialNo = Convert.ToDecimal(dr["SerialNo"]);
                    item.DjBillNo = Convert.ToString(dr["DjBillNo"]);
                    item.GId = Convert.ToString(dr["GId"]);
                    item.CustCode = Convert.ToString(dr["CustCode"]);
                    item.CustCode_Ref = Convert.ToString(dr["CustCode_Ref"]);
                    item.CustName = Convert.ToString(dr["CustName"]);
                    item.ClsName = Convert.ToString(dr["ClsName"]);
                    item.DepartureDate = Convert.ToString(dr["DepartureDate"]);
                    item.LoadPlace = Convert.ToString(dr["LoadPlace"]);
                    item.UnLoadPlace = Convert.ToString(dr["UnLoadPlace"]);
                    item.PlanOverLoadMil = Convert.ToDecimal(dr["PlanOverLoadMil"]);
                    item.PlanNoLoadMil = Convert.ToDecimal(dr["PlanNoLoadMil"]);
                    item.PlanLoadCount = Convert.ToDecimal(dr["PlanLoadCount"]);
                    item.OverLoadMil = Convert.ToDecimal(dr["OverLoadMil"]);
                    item.NoLoadMil = Convert.ToDecimal(dr["NoLoadMil"]);
                    item.LoadCount = Convert.ToDecimal(dr["LoadCount"]);
                    item.PNum = Convert.ToDecimal(dr["PNum"]);
                    item.PKgs = Convert.ToDecimal(dr["PKgs"]);
                    item.Weight = Convert.ToDecimal(dr["Weight"]);
                    item.RatedFuel = Convert.ToDecimal(dr["RatedFuel"]);
                    item.RealFuel = Convert.ToDecimal(dr["RealFuel"]);
                    item.TonMil = Convert.ToDecimal(dr["TonMil"]);
                    item.WorkTime = Convert.ToString(dr["WorkTime"]);
                    item.TruckNo = Convert.ToString(dr["TruckNo"]);
                    item.TruckNo_Ref = Convert.ToString(dr["TruckNo_Ref"]);
                    item.DrvCode = Convert.ToString(dr["DrvCode"]);
                    item.DrvName = Convert.ToString(dr["DrvName"]);
                    // The driver name from the DrvCode_Ref alias is stored in DrvName_Ref.
                    item.DrvName_Ref = Convert.ToString(dr["DrvCode_Ref"]);
                    item.Mobile = Convert.ToString(dr["Mobile"]);
                    item.ExpDate = Convert.ToString(dr["ExpDate"]);
                    Items.Add(item);
                }
                dr.Close();
            }
            return Items;
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal; for example
        /// ab'c becomes ab''c. Null becomes an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Reads the caller's authority row for modTruckDjCard, with the user id passed as a
        /// parameter, and turns VISIBLERANGE into a WHERE fragment. When tb is "index", the local
        /// and dept ranges filter on UserCode or SalesCode; any other tb value filters on OrgCode.
        /// </summary>
        public static string GetRangDAStr(string tb,string userid, string usercode, string orgcode)
        {
            string rangStr = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckDjCard' and USERID=@USERID and ISDELETE=0");

            // These defaults stay in place when the user has no authority row, which leads to the
            // match-nothing filter below.
            string visableRange = "4";
            string operateRange = "4";

            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? string.Empty);
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    visableRange = Convert.ToString(dr["VISIBLERANGE"]);
                    operateRange = Convert.ToString(dr["OPERATERANGE"]);
                    // Only the first matching authority row is used.
                    break;
                }
                dr.Close();
            }

            if (visableRange == "4")  //未知
            {
                // "1=2" is always false, so a head query with this filter returns no rows.
                rangStr = "1=2";
            }
            else if (visableRange == "3")//local
            {
                if (tb == "index")
                {
                    // Shows rows the caller created or is the salesperson on.
                    rangStr = " (UserCode='" + EscapeSql(usercode) + "' or SalesCode='" + EscapeSql(usercode) + "')";
                }
                else
                {
                    rangStr = " UPPER(OrgCode)='" + EscapeSql(orgcode) + "'";
                }
            }
            else if (visableRange == "2") //dept
            {
                if (tb == "index")
                {
                    // Looks up the caller's company id and department name, then shows rows whose
                    // creator or salesperson is any user in the same company and the same
                    // department. Both values are escaped because they are spliced into quoted
                    // literals.
                    RangeDA RangeDA = new RangeDA();
                    string CORPID = EscapeSql(RangeDA.GetCORPID(userid));
                    string DEPTNAME = EscapeSql(RangeDA.GetDEPTNAME(userid));
                    rangStr = " (UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + CORPID + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + DEPTNAME + "')) or SalesCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + CORPID + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + DEPTNAME + "')))";
                }
                else
                {
                    rangStr = " UPPER(OrgCode)='" + EscapeSql(orgcode) + "'";
                }
            }
            else if (visableRange == "1")//corp
            {
                // The org match applies whatever tb is.
                rangStr = " UPPER(OrgCode)='" + EscapeSql(orgcode) + "'";
            }
            return rangStr;
        }
    }
}

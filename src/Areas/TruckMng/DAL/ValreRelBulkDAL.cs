/*
 * Loads tValreRelBulkHead bills limited to what the user may see, and the pound detail lines of
 * bills joined with tValreRelPcHead. GetDataList gets a predicate from GetRangDAStr for module
 * 'modTruckBulk' and ANDs it onto the caller's condition. It then selects the header columns plus
 * lookups for salesperson, customer, paying customer and status text, and SetData maps each row to
 * a ValreRelBulkHead. GetData returns the first row or a blank model. GetBodyList uses the
 * caller's condition unchanged, with no visibility filter, orders by DepartureDate and maps rows
 * through SetBodyData. Each call opens its own Database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;

namespace CalbeRo.Areas.TruckMng.DAL
{
	/// <summary>
	/// 增、改、查、判断。。。dbo.tValreRelBulkHead数据层
	/// </summary>
	public class ValreRelBulkDAL   //ValreRelBulkDA
	{
		/// <summary>
		/// 获取 实体列表
		/// </summary>
		/// <param name="strCondition">附加查询条件</param>
        /// <param name="userid">用户id，权限使用</param>
		/// <returns></returns>
        public static List<CalbeRo.Areas.TruckMng.Models.ValreRelBulk.ValreRelBulkHead> GetDataList(string strCondition, string userid, string usercode, string orgcode)
        {
            // Passing "index" selects the per-user branches in GetRangDAStr: for ranges "3" and
            // "2", rows are matched by UserCode or SalesCode instead of OrgCode.
            string strRang = GetRangDAStr("index", userid,usercode,orgcode);
            if (!string.IsNullOrEmpty(strRang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The condition is joined without parentheses, so a caller's top-level OR must
                    // be parenthesised. Example: "BillStatus='1'" with " UPPER(OrgCode)='X'" gives
                    // "BillStatus='1' and  UPPER(OrgCode)='X'".
                    strCondition = strCondition + " and " + strRang; 
                }
                else
                {
                    strCondition = strRang; 
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,LrDate,JzDate,WcDate,UserCode,UserName,OrgCode");
            // convert(bigint, TimeMark) hands the column back as an integer, which
            // Convert.ToDecimal in SetData can read.
            strSql.Append(",OrgName,RptDate,YwType,convert(bigint ,TimeMark) as TimeMark,GId,SalesCode,");
            strSql.Append("(select UserName from vMsTruckUser where UserCode=tValreRelBulkHead.SalesCode) as SalesCode_Ref");
            strSql.Append(",SalesName,CustCode,");
            strSql.Append("(select CustName from vMsTruckClient where CustCode=tValreRelBulkHead.CustCode) as CustCode_Ref");
            strSql.Append(",CustName,CustLinkman,DetiNation,LinkTel,Shipper,Consignee,CustDate");
            strSql.Append(",DepartureDate,ArrivalDate,ClsName,PackSpec,CargoLevel,LoadItem,Weight");
            strSql.Append(",LoadPlace,UnLoadPlace,OneMil,PayCustCode,");
            strSql.Append("(select CustName from vMsTruckClient where CustCode=tValreRelBulkHead.PayCustCode) as PayCustCode_Ref");
            strSql.Append(",PayCustName,PayDate,TransPrice,LoadPrice,BillStatus,Vessel,");
            // BillStatus_Ref is the enum text for BillStatus in language 0. A status with no enum
            // row gives NULL, which becomes an empty string.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99029 and EnumValueID=tValreRelBulkHead.BillStatus) as BillStatus_Ref,RealWeight,DumpPrice");
            strSql.Append(" from tValreRelBulkHead  ");
            // A null or empty condition produces no WHERE clause. There is no ORDER BY, so the row
            // order is whatever the server returns.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetData(strSql);
        }
		/// <summary>
		/// 获取 实体
		/// </summary>
		/// <param name="condition">附加查询条件</param>
        /// <param name="userid">用户id，权限使用</param>
		/// <returns></returns>
        public static CalbeRo.Areas.TruckMng.Models.ValreRelBulk.ValreRelBulkHead GetData(string condition, string userid,string usercode,string orgcode)
        {
            // Since GetDataList applies no ordering, callers should pass a condition that matches
            // a single bill, such as a BillNo, for the first row to be well defined.
            List<CalbeRo.Areas.TruckMng.Models.ValreRelBulk.ValreRelBulkHead> list = GetDataList(condition, userid, usercode, orgcode);
            if (list.Count > 0)
                return list[0];
            else
                return new CalbeRo.Areas.TruckMng.Models.ValreRelBulk.ValreRelBulkHead();
        }

        /// <summary>
        /// The three date columns are read only when not NULL, otherwise the model default stays.
        /// TimeMark, Weight, OneMil, TransPrice, LoadPrice and RealWeight are converted without a
        /// DBNull check, so a NULL in any of them throws. String columns turn NULL into an empty
        /// string.
        /// </summary>
        private static List<CalbeRo.Areas.TruckMng.Models.ValreRelBulk.ValreRelBulkHead> SetData(StringBuilder strSql)
        {
            List<CalbeRo.Areas.TruckMng.Models.ValreRelBulk.ValreRelBulkHead> list = new List<CalbeRo.Areas.TruckMng.Models.ValreRelBulk.ValreRelBulkHead>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.ValreRelBulk.ValreRelBulkHead model = new CalbeRo.Areas.TruckMng.Models.ValreRelBulk.ValreRelBulkHead();
                    model.BillNo = Convert.ToString(dr["BillNo"]);
                    // The DBNull check is needed because Convert.ToDateTime cannot read DBNull;
                    // skipping the assignment leaves the model's default value.
                    if (dr["LrDate"] != DBNull.Value) model.LrDate = Convert.ToDateTime(dr["LrDate"]);
                    if (dr["JzDate"] != DBNull.Value) model.JzDate = Convert.ToDateTime(dr["JzDate"]);
                    if (dr["WcDate"] != DBNull.Value) model.WcDate = Convert.ToDateTime(dr["WcDate"]);
                    model.UserCode = Convert.ToString(dr["UserCode"]);
                    model.UserName = Convert.ToString(dr["UserName"]);
                    model.OrgCode = Convert.ToString(dr["OrgCode"]);
                    model.OrgName = Convert.ToString(dr["OrgName"]);
                    model.RptDate = Convert.ToString(dr["RptDate"]);
                    model.YwType = Convert.ToString(dr["YwType"]);
                    // TimeMark arrives as bigint from the SELECT, so the decimal conversion keeps
                    // the full value.
                    model.TimeMark = Convert.ToDecimal(dr["TimeMark"]);
                    model.GId = Convert.ToString(dr["GId"]);
                    model.SalesCode = Convert.ToString(dr["SalesCode"]);
                    model.SalesCode_Ref = Convert.ToString(dr["SalesCode_Ref"]);
                    model.SalesName = Convert.ToString(dr["SalesName"]);
                    model.CustCode = Convert.ToString(dr["CustCode"]);
                    model.CustCode_Ref = Convert.ToString(dr["CustCode_Ref"]);
                    model.CustName = Convert.ToString(dr["CustName"]);
                    model.CustLinkman = Convert.ToString(dr["CustLinkman"]);
                    model.DetiNation = Convert.ToString(dr["DetiNation"]);
                    model.LinkTel = Convert.ToString(dr["LinkTel"]);
                    model.Shipper = Convert.ToString(dr["Shipper"]);
                    model.Consignee = Convert.ToString(dr["Consignee"]);
                    model.CustDate = Convert.ToString(dr["CustDate"]);
                    model.DepartureDate = Convert.ToString(dr["DepartureDate"]);
                    model.ArrivalDate = Convert.ToString(dr["ArrivalDate"]);
                    model.ClsName = Convert.ToString(dr["ClsName"]);
                    model.PackSpec = Convert.ToString(dr["PackSpec"]);
                    model.CargoLevel = Convert.ToString(dr["CargoLevel"]);
                    model.LoadItem = Convert.ToString(dr["LoadItem"]);
                    model.Weight = Convert.ToDecimal(dr["Weight"]);
                    model.LoadPlace = Convert.ToString(dr["LoadPlace"]);
                    model.UnLoadPlace = Convert.ToString(dr["UnLoadPlace"]);
                    model.OneMil = Convert.ToDecimal(dr["OneMil"]);
                    model.PayCustCode = Convert.ToString(dr["PayCustCode"]);
                    model.PayCustCode_Ref = Convert.ToString(dr["PayCustCode_Ref"]);
                    model.PayCustName = Convert.ToString(dr["PayCustName"]);
                    model.PayDate = Convert.ToString(dr["PayDate"]);
                    model.TransPrice = Convert.ToDecimal(dr["TransPrice"]);
                    model.LoadPrice = Convert.ToDecimal(dr["LoadPrice"]);
                    model.BillStatus = Convert.ToString(dr["BillStatus"]);
                    model.BillStatus_Ref = Convert.ToString(dr["BillStatus_Ref"]);
                    model.RealWeight = Convert.ToDecimal(dr["RealWeight"]);
                    model.Vessel = Convert.ToString(dr["Vessel"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 对账单明细视图一览
        /// </summary>
        public static List<Models.ValreRelBulk.ValreRelBulkPoundView> GetBodyList(string strCondition)
        {
            // Both tables in the FROM clause have a billno column, so a condition that names it
            // must use the l. or p. alias.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("l.BillNo,l.SerialNo,l.BulkBillNo,l.GId");
            strSql.Append(",l.TransPrice,l.ClsName,l.PackSpec,l.DepartureDate,l.DepartureTime,l.LoadPlace,l.UnLoadPlace");
            strSql.Append(",l.PlanOverLoadMil,l.PlanNoLoadMil,l.PlanLoadCount,l.OverLoadMil,l.NoLoadMil,l.LoadCount,l.Weight");
            strSql.Append(",l.TransTotal,l.WorkTime,l.UnLoadCount,l.RatedFuel,l.TonMil,l.HeapWeight,l.OneMil,l.RealTransPrice,l.RealTransTotal");
            // TruckNo_Ref only returns p.TruckNo when that number exists in tValreRelTruck.
            // Example: p.TruckNo "T1" with no tValreRelTruck row gives NULL, and SetBodyData
            // stores "".
            strSql.Append(",(select TruckNo from tValreRelTruck where TruckNo=p.TruckNo) as TruckNo_Ref");
            strSql.Append(",p.DrvName,p.oilticketno");
            strSql.Append(" from tValreRelBulkPound l ");
            // The left join keeps pound lines that have no tValreRelPcHead row, with DrvName then
            // empty. If several head rows share a billno, each pound line appears once per head
            // row.
            strSql.Append(" left join tValreRelPcHead p on (p.billno=l.billno) ");
            // strCondition must not be null, because Trim is called on it.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // Lines come back ordered by DepartureDate only, so lines with the same date have no
            // fixed relative order.
            strSql.Append(" order by l.DepartureDate ");
            return SetBodyData(strSql);
        }

        /// <summary>
        /// Only RealTransPrice and RealTransTotal are checked for DBNull. Every other numeric
        /// column goes straight through Convert.ToDecimal, so a NULL in any of them throws.
        /// </summary>
        private static List<CalbeRo.Areas.TruckMng.Models.ValreRelBulk.ValreRelBulkPoundView> SetBodyData(StringBuilder strSql)
        {
            List<CalbeRo.Areas.TruckMng.Models.ValreRelBulk.ValreRelBulkPoundView> list = new List<CalbeRo.Areas.TruckMng.Models.ValreRelBulk.ValreRelBulkPoundView>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.ValreRelBulk.ValreRelBulkPoundView model = new CalbeRo.Areas.TruckMng.Models.ValreRelBulk.ValreRelBulkPoundView();
                     model.BillNo = Convert.ToString(dr["BillNo"]);
                    model.SerialNo = Convert.ToDecimal(dr["SerialNo"]);
                    model.GId = Convert.ToString(dr["GId"]);
                    model.TransPrice = Convert.ToDecimal(dr["TransPrice"]);
                    model.ClsName = Convert.ToString(dr["ClsName"]);
                    model.PackSpec = Convert.ToString(dr["PackSpec"]);
                    model.DepartureDate = Convert.ToString(dr["DepartureDate"]);
                    model.DepartureTime = Convert.ToString(dr["DepartureTime"]);
                    model.LoadPlace = Convert.ToString(dr["LoadPlace"]);
                    model.UnLoadPlace = Convert.ToString(dr["UnLoadPlace"]);
                    model.PlanOverLoadMil = Convert.ToDecimal(dr["PlanOverLoadMil"]);
                    model.PlanNoLoadMil = Convert.ToDecimal(dr["PlanNoLoadMil"]);
                    model.PlanLoadCount = Convert.ToDecimal(dr["PlanLoadCount"]);
                    model.OverLoadMil = Convert.ToDecimal(dr["OverLoadMil"]);
                    model.NoLoadMil = Convert.ToDecimal(dr["NoLoadMil"]);
                    model.LoadCount = Convert.ToDecimal(dr["LoadCount"]);
                    model.Weight = Convert.ToDecimal(dr["Weight"]);
                    model.TransTotal = Convert.ToDecimal(dr["TransTotal"]);
                    model.WorkTime = Convert.ToString(dr["WorkTime"]);
                    model.UnLoadCount = Convert.ToDecimal(dr["UnLoadCount"]);
                    model.RatedFuel = Convert.ToDecimal(dr["RatedFuel"]);
                    model.TonMil = Convert.ToDecimal(dr["TonMil"]);
                    model.HeapWeight = Convert.ToDecimal(dr["HeapWeight"]);
                    model.OneMil = Convert.ToDecimal(dr["OneMil"]);
                    // The model's TruckNo takes the TruckNo_Ref lookup, not the raw p.TruckNo, so
                    // it is empty for unknown trucks and for lines without a head row.
                    model.TruckNo = Convert.ToString(dr["TruckNo_Ref"]);
                    model.DrvName = Convert.ToString(dr["DrvName"]);
                    if (dr["RealTransPrice"] != DBNull.Value) model.RealTransPrice = Convert.ToDecimal(dr["RealTransPrice"]);
                    if (dr["RealTransTotal"] != DBNull.Value) model.RealTransTotal = Convert.ToDecimal(dr["RealTransTotal"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// Reads the first undeleted VW_User_Authority row for 'modTruckBulk', with userid sent as
        /// a parameter. With no row, VISIBLERANGE stays "4" and the result is "1=2", which matches
        /// nothing. tb picks the clause shape: "index" filters by the user's own or department's
        /// users, and any other value filters by OrgCode.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            //查询范围
            string strVisibleRange = "";

            //查询相关权限，在数据库里查询范围
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckBulk' and USERID=@userid and ISDELETE=0");
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@userid", DbType.String, userid ?? string.Empty);
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    VISIBLERANGE = Convert.ToString(dr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }

            //判断范围，查看
            if (VISIBLERANGE == "4")
            {
                //只能查看自己
                strVisibleRange = "1=2";
            }
            else if (VISIBLERANGE == "3")
            {
                //查看所有
                if (tb == "index")
                {
                    // Example: usercode "U01" gives " (UserCode='U01' or SalesCode='U01')", which
                    // matches bills the user entered or is salesperson on.
                    strVisibleRange = " (UserCode='" + SqlQuote(usercode) + "' or SalesCode='" + SqlQuote(usercode) + "')";
                }
                else
                {
                    // Callers that pass a tb other than "index" get the organisation filter
                    // instead.
                    strVisibleRange = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
                }
            }
            else if (VISIBLERANGE == "2")
            {
                //查看同部门
                if (tb == "index")
                {
                    // RangeDA supplies the user's company id and department name, each quoted
                    // before use. The clause then matches bills whose UserCode or SalesCode is the
                    // codename of a user who appears in user_company with that COMPANYID and in
                    // user_baseinfo with that DEPTNAME. Example: company "C1" and department
                    // "Sales" require both memberships.
                    CalbeRo.EntityDA.RangeDA da = new CalbeRo.EntityDA.RangeDA();
                    string strCORPID = SqlQuote(da.GetCORPID(userid));//公司
                    string strDeptName = SqlQuote(da.GetDEPTNAME(userid));//部门
                    strVisibleRange = " (UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + strCORPID + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + strDeptName + "')) or SalesCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + strCORPID + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + strDeptName + "')))";
                }
                else
                {
                    // Callers that pass a tb other than "index" get the same OrgCode filter as
                    // range "3".
                    strVisibleRange = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
                }
            }
            else if (VISIBLERANGE == "1")
            {
                //查看自己网点
                strVisibleRange = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
            }
            // Range "1" always filters by OrgCode, whatever tb is. Any value outside "1" to "4"
            // returns an empty string, and GetDataList then adds no restriction.
            return strVisibleRange;
        }

        /// <summary>
        /// Doubles single quotes so "O'Neil" becomes "O''Neil" inside the literal. null stays null,
        /// and the concatenation then yields ''.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
	}
}
